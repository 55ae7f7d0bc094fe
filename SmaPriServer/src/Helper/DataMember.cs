/*
 * Uses reflection to read the Name set in a property's DataMember attribute on type T, so code can
 * get the serialized name from the property name.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace SmaPri.Server.Helper
{
    /// <summary>
    /// DataMemberに関するユーティリティー
    /// </summary>
    public class DataMember
    {
        /// <summary>
        /// プロパティーに設定しているDataMemberのNameを取得する
        /// </summary>
        /// <typeparam name="T">対象クラス</typeparam>
        /// <param name="propertyName">プロパティー名</param>
        /// <returns>プロパティー名に設定しているDataMemberのName</returns>
        public static string GetAttributeName<T>(string propertyName)
        {
            // GetProperty returns null for an unknown name, which leads to a
            // NullReferenceException; Single throws InvalidOperationException unless exactly one
            // DataMemberAttribute is present.
            var attribute = typeof(T).GetProperty(propertyName)
            .GetCustomAttributes(false)
            .OfType<DataMemberAttribute>()
            .Single();

            return attribute.Name;
        }
    }
}
