using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace Privatia.BELLALIN.SIPServiceHost.Properties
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

    [DefaultSettingValue("http://localhost:49073")]
    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    public string ConnectorUrl
    {
      get
      {
        return (string) this["ConnectorUrl"];
      }
    }
  }
}
