// The shared data namespace the log viewer imports; this project declares no types in it.
namespace Act.Shared.Data
{
}
