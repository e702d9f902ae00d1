// Stand-in for LitJson's Extensions add-on (LitJson.Extensions.JsonIgnore), which the LitJson 0.19.0
// package lacks: a field or property marked [JsonIgnore] is neither written nor read by JsonMapper
// once JsonIgnoreSupport.Register() has run.
using System;

namespace LitJson.Extensions
{
    /// <summary>JsonMapper skips this field or property (see JsonIgnoreSupport).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class JsonIgnore : Attribute
    {
    }
}
