// Namespaces that using directives of FfmpegService.cs name and that hold nothing the code needs.
namespace BELLALIN.Frameworks.IPC.Interface.Client
{
}

namespace Message
{
}
