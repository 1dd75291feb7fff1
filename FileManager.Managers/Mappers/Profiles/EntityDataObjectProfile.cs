using AutoMapper;
using FileManager.DataObjects;
using FileManager.Entities;

namespace FileManager.Managers.Mappers.Profiles
{
    public class EntityDataObjectProfile : Profile
    {
        public EntityDataObjectProfile()
        {
            // Id is ignored so a new record gets its Id from the store, not from the entity.
            CreateMap<FavoriteFileEntity, FavoriteFileDataObject>()
                .ForMember(o => o.Id, opt => opt.Ignore());
            // The reverse map fills entities from stored records; an entity has no Id to carry.
            CreateMap<FavoriteFileDataObject, FavoriteFileEntity>();
        }
    }
}
