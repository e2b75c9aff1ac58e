/*
 * Extension methods on the host log that prefix each message with the caller's file name, line
 * number and member name, which the caller-info attributes fill in. Optional data objects are
 * serialized to indented JSON and appended after the text. That JSON ignores reference loops and
 * writes enums as names. Every public method ends in LogMessage with the matching level method of
 * the log: Info, Warn or Error.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using Newtonsoft.Json;
using System.Collections.Generic;
using Resto.Front.Api.Data.Cooking;

namespace Resto.Front.Api.SOP597.Extensions
{
    internal static class PluginLog
    {
        /// <summary>
        /// Shared by every Serialize call. ReferenceLoopHandling.Ignore skips properties that point
        /// back to an object already being written, so cyclic object graphs do not throw.
        /// </summary>
        private static readonly JsonSerializerSettings _jsonSerializerSettings
            = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Formatting = Formatting.Indented,
                Converters = new List<JsonConverter>(1) { /* Names instead of numbers in Enums */ new Newtonsoft.Json.Converters.StringEnumConverter() }
            };

        /// <summary>
        /// logging start function
        /// </summary>
        public static void StartMethod(this ILog log,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            // Passes its own caller info on explicitly; otherwise DebugInfo's caller attributes
            // would record StartMethod itself as the caller.
            DebugInfo(log,"Start", functionName: functionName, lineNumber: lineNumber, filename: filename);
        }

        /// <summary>
        ///logging finish function
        /// </summary>
        public static void FinishMethod(this ILog log,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            // Forwards caller info the same way as StartMethod, with the text Finish.
            DebugInfo(log, "Finish", functionName: functionName, lineNumber: lineNumber, filename: filename);
        }

        /// <summary>
        /// logging info
        /// </summary>
        public static void DebugInfo(this ILog log,
                                        string text = "",
                                        object data = null,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            // With no data the message ends in a bare colon; for example, text Start gives "... ::
            // Start:".
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{text}:{Serialize(data)}", log.Info);
        }

        /// <summary>
        /// logging warn
        /// </summary>
        public static void DebugWarn(this ILog log,
                                        string text = "",
                                        object data = null,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{text}:{Serialize(data)}", log.Warn);
        }

        /// <summary>
        /// logging error
        /// </summary>
        public static void DebugError(this ILog log,
                                        string text,
                                        Exception ex,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            // C# picks this overload over the object one whenever the second argument is
            // statically an Exception. It joins the message, the inner exception's message (blank
            // if there is none) and the stack trace, each on its own line.
            LogMessage(BaseMessage(functionName, lineNumber, filename),  text + ": ERROR: " + ex.Message + Environment.NewLine + ex.InnerException?.Message + Environment.NewLine + " StackTrace: " + ex?.StackTrace , log.Error);
        }

        /// <summary>
        /// logging error
        /// </summary>
        public static void DebugError(this ILog log,
                                        string errorText = "",
                                        object data = null,
                                        [CallerMemberName] string functionName = "",
                                        [CallerLineNumber] long lineNumber = 0,
                                        [CallerFilePath] string filename = "")
        {
            // errorText appears twice in the output; for example, "x" gives "x: ERROR: x:"
            // followed by any serialized data.
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{errorText}: ERROR: {errorText}:{Serialize(data)}", log.Error);
        }

        /// <summary>
        /// Returns empty for null. Otherwise it returns a newline followed by the JSON, so the data
        /// starts on its own line below the text.
        /// </summary>
        private static string Serialize(object data)
        {
            if (data == null) return string.Empty;
            return "\n" + JsonConvert.SerializeObject(data, _jsonSerializerSettings);
        }

        private static void LogMessage(string baseMessage, string content, Action<string> logMethod)
        {
            // A null level method drops the message without logging anything.
            if (logMethod != null)
            {
                logMethod(baseMessage + " :: " + content);
            }
        }

        private static string BaseMessage(string functionName, long lineNumber, string filename)
        {
            return string.Format("(File: {0}, line: {1}), Function :: {2}", Path.GetFileName(filename), lineNumber, functionName);
        }
    }
}
