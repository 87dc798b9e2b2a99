// Stand-in for Volo.Abp.Json (not served by NuGet), on System.Text.Json with web defaults.
using System.Text.Json;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Json
{
    public interface IJsonSerializer
    {
        string Serialize(object obj);

        T Deserialize<T>(string jsonString);
    }

    public class DefaultJsonSerializer : IJsonSerializer, ITransientDependency
    {
        /// <summary>
        /// Lacks ABP's camelCase and indented arguments; the web defaults here always write
        /// camelCase names.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

        public string Serialize(object obj) => JsonSerializer.Serialize(obj, Options);

        public T Deserialize<T>(string jsonString) => JsonSerializer.Deserialize<T>(jsonString, Options);
    }
}
