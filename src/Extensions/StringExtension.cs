/*
 * Deserializes a JSON string into the requested reference type and logs any failure at error level
 * before rethrowing it to the caller.
 */
using System;
using Newtonsoft.Json;

namespace Resto.Front.Api.SOP597.Extensions
{
    internal static class StringExtension
    {
        internal static TResponse TryDeserialize<TResponse>(this string jsonString) where TResponse : class
        {
            try
            {
                return JsonConvert.DeserializeObject<TResponse>(jsonString);
            }
            catch (Exception ex)
            {
                PluginLog.DebugError(PluginContext.Log, "TryDeserialize :: " + ex.Message, ex);
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }
    }
}
