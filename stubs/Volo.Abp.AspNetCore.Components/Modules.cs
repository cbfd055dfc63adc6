// Stand-in for Volo.Abp.AspNetCore.Components(.Web, .Web.Theming) modules (not served here): components
// are registered in DI, so a component marked [Dependency(ReplaceServices = true)] replaces the one it
// exposes wherever the router or a layout creates that one; routable assemblies are listed in options.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.DependencyInjection
{
    /// <summary>
    /// Registers every component class of a module's assembly as a transient service.
    /// </summary>
    public class ComponentConventionalRegistrar : DefaultConventionalRegistrar
    {
        protected override bool IsConventionalRegistrationDisabled(Type type)
        {
            return !typeof(IComponent).IsAssignableFrom(type) || type.IsGenericTypeDefinition ||
                   base.IsConventionalRegistrationDisabled(type);
        }

        protected override ServiceLifetime? GetDefaultLifeTimeOrNull(Type type) => ServiceLifetime.Transient;
    }

    /// <summary>
    /// Creates a component from DI where it is registered, so the registered replacement is created.
    /// </summary>
    public class ServiceProviderComponentActivator : IComponentActivator
    {
        private readonly IServiceProvider _serviceProvider;

        public ServiceProviderComponentActivator(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public IComponent CreateInstance(Type componentType)
        {
            return _serviceProvider.GetService(componentType) as IComponent
                   ?? (IComponent)Activator.CreateInstance(componentType);
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming
{
    public class AbpAspNetCoreComponentsWebThemingModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddConventionalRegistrar(new ComponentConventionalRegistrar());
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddScoped<IComponentActivator, ServiceProviderComponentActivator>();
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.Routing
{
    public class AbpRouterOptions
    {
        public List<Assembly> AdditionalAssemblies { get; } = new();
    }
}
