// Stand-in for Volo.Abp.Uow (not served by NuGet): a marker only. The DI scope is the unit of work
// and the repositories save every write at once.
using System;

namespace Volo.Abp.Uow
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public class UnitOfWorkAttribute : Attribute
    {
    }
}
