using System;

namespace BELLALIN.Interfaces.Plugins
{
    /// <summary>A plug-in that hands out an object of type T and takes its settings as dynamic parameters.</summary>
    public interface IPluggable<T>
    {
        Type GetInterfaceType();

        T GetObject();

        dynamic PluginParams { get; }

        bool UpdatePluginParams(dynamic dp);

        void Terminate();
    }
}
