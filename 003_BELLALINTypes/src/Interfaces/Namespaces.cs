// Namespaces that using directives of the tree name and that hold nothing the code needs.
namespace BELLALIN.Interfaces.IPC.Fields
{
}

namespace BELLALIN.Types.Helpers
{
}
