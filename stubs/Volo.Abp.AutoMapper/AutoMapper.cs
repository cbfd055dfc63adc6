// Stand-in for Volo.Abp.AutoMapper and Volo.Abp.ObjectMapping (not served here): the object mapper hands
// on to AutoMapper, built from the profiles that modules add, and checks at startup the profiles added
// with validate: true.
using System;
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    /// <summary>
    /// ABP's IObjectMapper also has a Map overload that fills an existing destination; this stub
    /// lacks it.
    /// </summary>
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Type> Profiles { get; } = new();

        public List<Type> ValidatedProfiles { get; } = new();

        public void AddProfile<TProfile>(bool validate = false) where TProfile : Profile, new()
        {
            Profiles.Add(typeof(TProfile));
            if (validate)
            {
                ValidatedProfiles.Add(typeof(TProfile));
            }
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly AbpAutoMapperOptions _options;
        private readonly MapperConfiguration _configuration;
        private readonly IMapper _mapper;

        public AutoMapperObjectMapper(IOptions<AbpAutoMapperOptions> options)
        {
            _options = options.Value;
            _configuration = new MapperConfiguration(expression => _options.Profiles.ForEach(expression.AddProfile));
            _mapper = _configuration.CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return _mapper.Map<TSource, TDestination>(source);
        }

        /// <summary>
        /// Throws AutoMapperConfigurationException when a validated profile leaves a destination member unmapped.
        /// </summary>
        public void ValidateProfiles()
        {
            foreach (var profile in _options.ValidatedProfiles)
            {
                _configuration.Internal().AssertConfigurationIsValid(profile.FullName);
            }
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            (context.ServiceProvider.GetService<IObjectMapper>() as AutoMapperObjectMapper)?.ValidateProfiles();
        }
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            // This stub ignores TContext and adds only the shared mapper, and only if none is
            // registered yet; ABP registers an AutoMapper mapping provider for TContext.
            services.TryAddSingleton<IObjectMapper, AutoMapperObjectMapper>();
            return services;
        }
    }
}
