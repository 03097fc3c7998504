// The designer imports this namespace; nothing in it is used.
namespace C1.Xml.Resources
{
}
