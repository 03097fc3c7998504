// The shared data namespace the log viewer imports; part 008 declares no types in it.
namespace Act.Shared.Data
{
}
