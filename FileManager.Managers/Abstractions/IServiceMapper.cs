/*
 * Converts values between types; one overload takes an untyped object source.
 */
namespace FileManager.Managers.Abstractions
{
    public interface IServiceMapper
    {
        TDestination Map<TSource, TDestination>(TSource value);

        TDestination Map<TDestination>(object value);
    }
}
