using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace Privatia.BELLALIN.Connector.SignalRServer.Properties
{
  [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
  internal sealed class Settings : ApplicationSettingsBase
  {
    private static Settings defaultInstance = (Settings) ApplicationSettingsBase.Synchronized(new Settings());

    public static Settings Default
    {
      get
      {
        return Settings.defaultInstance;
      }
    }

    [DefaultSettingValue("http://localhost:49071")]
    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    public string ConnectionURL
    {
      get
      {
        return (string) this["ConnectionURL"];
      }
    }

    [DefaultSettingValue("HubList.xml")]
    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    public string HubListXml
    {
      get
      {
        return (string) this["HubListXml"];
      }
    }

    [DefaultSettingValue(".")]
    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    public string HubSearchPath
    {
      get
      {
        return (string) this["HubSearchPath"];
      }
    }

    [DefaultSettingValue("Logs")]
    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    public string LogsDir
    {
      get
      {
        return (string) this["LogsDir"];
      }
    }
  }
}
