// Stand-in for Volo.Abp.Guids (not served by NuGet).
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Guids
{
    public interface IGuidGenerator
    {
        Guid Create();
    }

    public class SimpleGuidGenerator : IGuidGenerator, ITransientDependency
    {
        public virtual Guid Create() => Guid.NewGuid();
    }
}
