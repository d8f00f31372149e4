namespace BELLALIN.Types.Parameters
{
    /// <summary>One named parameter of ScopedParams: its default, its current value and its scope.</summary>
    public class ParameterInfo
    {
        public string Name { get; set; }
        public object DefaultValue { get; set; }
        public object Value { get; set; }
        public ParameterScope Scope { get; set; }
    }
}
