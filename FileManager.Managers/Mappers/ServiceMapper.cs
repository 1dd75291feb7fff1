/*
 * Wraps AutoMapper. The constructor builds a single mapper from EntityDataObjectProfile, and both
 * Map overloads delegate to it; the second overload takes the source type from the value's runtime
 * type.
 */
using AutoMapper;
using FileManager.Managers.Abstractions;
using FileManager.Managers.Mappers.Profiles;

namespace FileManager.Managers.Mappers
{
    /// <summary>
    /// IServiceMapper over AutoMapper, configured with the entity/data object profile.
    /// </summary>
    public class ServiceMapper : IServiceMapper
    {
        private readonly IMapper _mapper;

        public ServiceMapper()
        {
            _mapper = new MapperConfiguration(cfg => cfg.AddProfile<EntityDataObjectProfile>()).CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource value)
        {
            return _mapper.Map<TSource, TDestination>(value);
        }

        public TDestination Map<TDestination>(object value)
        {
            return _mapper.Map<TDestination>(value);
        }
    }
}
