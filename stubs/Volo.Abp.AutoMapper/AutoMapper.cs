// Stand-in for Volo.Abp.AutoMapper (not served by NuGet): profiles added through the options make
// one AutoMapper IMapper.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Action<IMapperConfigurationExpression>> Configurators { get; } = new();

        public List<Action<MapperConfiguration>> Validators { get; } = new();

        public void AddProfile<TProfile>(bool validate = false) where TProfile : Profile, new()
        {
            Configurators.Add(cfg => cfg.AddProfile<TProfile>());
            if (validate)
            {
                Validators.Add(c => c.Internal().AssertConfigurationIsValid<TProfile>());
            }
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // Only AutoMapper's IMapper is registered here, built once from the collected
            // configurators; ABP's own module also wires its IObjectMapper to AutoMapper, which
            // this stub does not.
            context.Services.AddSingleton<IMapper>(sp =>
            {
                var options = sp.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
                var configuration = new MapperConfiguration(cfg => options.Configurators.ForEach(c => c(cfg)));
                options.Validators.ForEach(validate => validate(configuration));

                return configuration.CreateMapper();
            });
        }
    }

    public static class AutoMapperExpressionExtensions
    {
        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
            this IMappingExpression<TSource, TDestination> mappingExpression,
            Expression<Func<TDestination, TMember>> destinationMember)
            => mappingExpression.ForMember(destinationMember, opts => opts.Ignore());
    }
}
