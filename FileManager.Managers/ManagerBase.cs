/*
 * Holds the shared service mapper that derived managers use to convert entities and data objects.
 */
using FileManager.Managers.Abstractions;

namespace FileManager.Managers
{
    public class ManagerBase
    {
        protected readonly IServiceMapper Mapper;

        public ManagerBase(IServiceMapper mapper)
        {
            Mapper = mapper;
        }
    }
}
