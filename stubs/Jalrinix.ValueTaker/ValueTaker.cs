// Stand-in for the sibling module Jalrinix.ValueTaker (not served by NuGet).
using System.Threading.Tasks;
using Volo.Abp.Modularity;

namespace Jalrinix.ValueTaker
{
    public class ValueTakerDomainModule : AbpModule
    {
    }
}

namespace Jalrinix.ValueTaker.RemoteValues
{
    /// <summary>Writes a value taken from a remote source; the id says where it goes.</summary>
    public interface IValueWriter
    {
        Task WriteAsync(string id, string value);
    }
}
