// Stand-in for Volo.Abp.EventBus (not served by NuGet): local and distributed buses that deliver in
// process to every registered handler of the event type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.EventBus.Local;

namespace Volo.Abp.EventBus
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EventNameAttribute : Attribute
    {
        public EventNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    /// <summary>Handler classes, collected from the service registrations at start.</summary>
    public class AbpEventBusOptions
    {
        public List<Type> Handlers { get; } = new();
    }

    public abstract class EventBusBase
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly AbpEventBusOptions _options;
        private readonly Type _handlerInterface;

        protected EventBusBase(IServiceProvider serviceProvider, IOptions<AbpEventBusOptions> options, Type handlerInterface)
        {
            _serviceProvider = serviceProvider;
            _options = options.Value;
            _handlerInterface = handlerInterface;
        }

        public Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class
            => PublishAsync(typeof(TEvent), eventData);

        /// <summary>
        /// Handlers run at once, in order; ABP by default defers publishing to the end of the
        /// current unit of work.
        /// </summary>
        public virtual async Task PublishAsync(Type eventType, object eventData)
        {
            var handlerInterface = _handlerInterface.MakeGenericType(eventType);
            // A handler that throws stops the loop, so later handlers are skipped; ABP runs all
            // handlers and throws the collected exceptions afterwards.
            foreach (var handlerType in _options.Handlers.Where(handlerInterface.IsAssignableFrom))
            {
                var handler = _serviceProvider.GetRequiredService(handlerType);
                await (Task)handlerInterface.GetMethod("HandleEventAsync")!.Invoke(handler, new[] { eventData })!;
            }
        }
    }
}

namespace Volo.Abp.EventBus.Local
{
    public interface ILocalEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class;

        Task PublishAsync(Type eventType, object eventData);
    }

    public class LocalEventBus : EventBusBase, ILocalEventBus, ITransientDependency
    {
        public LocalEventBus(IServiceProvider serviceProvider, IOptions<AbpEventBusOptions> options)
            : base(serviceProvider, options, typeof(ILocalEventHandler<>))
        {
        }
    }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface IDistributedEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class;

        Task PublishAsync(Type eventType, object eventData);
    }

    /// <summary>Delivers distributed events in process; there is no broker.</summary>
    public class LocalDistributedEventBus : EventBusBase, IDistributedEventBus, ITransientDependency
    {
        public LocalDistributedEventBus(IServiceProvider serviceProvider, IOptions<AbpEventBusOptions> options)
            : base(serviceProvider, options, typeof(IDistributedEventHandler<>))
        {
        }
    }
}
