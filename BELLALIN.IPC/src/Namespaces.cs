// Namespaces that using directives of this folder name and that hold nothing the code needs
// (an empty namespace is only seen inside its own assembly).
namespace BELLALIN.IPC.ServicesConfiguration
{
}

namespace BELLALIN.Types.Helpers
{
}

namespace BELLALIN.Interfaces.IPC.Fields
{
}
