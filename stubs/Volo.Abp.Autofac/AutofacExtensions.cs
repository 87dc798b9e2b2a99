// Stand-in for Volo.Abp.Autofac (not served by NuGet): UseAutofac() builds the container with
// Autofac and injects the unset public settable properties of this product's classes.
using Autofac;
using Autofac.Core.Resolving.Pipeline;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp
{
    public static class AbpAutofacAbpApplicationCreationOptionsExtensions
    {
        public static void UseAutofac(this AbpApplicationCreationOptions options)
        {
            options.Services.AddSingleton<IServiceProviderFactory<ContainerBuilder>>(
                new AutofacServiceProviderFactory(builder =>
                    builder.ComponentRegistryBuilder.Registered += (_, args) =>
                    {
                        // Injection is chosen by namespace prefix; ABP chooses types from its
                        // module assemblies and adds interceptors, which this stub does not.
                        if (args.ComponentRegistration.Activator.LimitType.Namespace?.StartsWith("Jalrinix") != true)
                        {
                            return;
                        }

                        args.ComponentRegistration.PipelineBuilding += (_, pipeline) =>
                            pipeline.Use(PipelinePhase.Activation, MiddlewareInsertionMode.EndOfPhase, (context, next) =>
                            {
                                next(context);
                                context.InjectUnsetProperties(context.Instance!);
                            });
                    }));
        }
    }
}
