/*
 * Tests pin the text that the plugin's logging extensions and JSON helper are expected to write to
 * the terminal. Each PluginLogTests test gets its own FakeTerminal, so its Lines hold only that
 * test's output. StringExtensionTests reads the shared terminal instead, since the error line it
 * looks for has to reach the one PluginContext holds.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Resto.Front.Api.SOP597.Extensions;
using Xunit;

namespace Resto.Front.Api.SOP597.Tests
{
    public class PluginLogTests
    {
        private readonly FakeTerminal _log = new FakeTerminal();

        /// <summary>
        /// The compiler fills lineNumber with the caller's source line, so a test can learn its own
        /// line number.
        /// </summary>
        private static long Line([CallerLineNumber] long lineNumber = 0) => lineNumber;

        [Fact]
        public void Header_NamesTheCallerAndDataFollowsAsIndentedJsonWithEnumNames()
        {
            // Line() and DebugWarn sit on one source line, so the captured number is the line the
            // header must name.
            var line = Line(); _log.DebugWarn("text", new { Day = DayOfWeek.Monday });

            var nl = Environment.NewLine;
            // The header is expected to end with a literal "\n". The JSON after it uses
            // Environment.NewLine with two-space indents and the enum's name, so on Windows the
            // data reads "\n{\r\n  \"Day\": \"Monday\"\r\n}".
            Assert.Equal($"warn (File: ExtensionTests.cs, line: {line}), Function :: {nameof(Header_NamesTheCallerAndDataFollowsAsIndentedJsonWithEnumNames)}" +
                         $" :: text:\n{{{nl}  \"Day\": \"Monday\"{nl}}}", Assert.Single(_log.Lines));
        }

        [Fact]
        public void DebugError_WithAnException_LogsMessageInnerMessageAndStackTrace()
        {
            Exception error;
            // Throwing and catching gives the exception a non-null StackTrace, which the expected
            // text embeds.
            try
            {
                throw new InvalidOperationException("outer", new ArgumentException("inner"));
            }
            catch (Exception ex)
            {
                error = ex;
            }

            _log.DebugError("failed", error);

            var nl = Environment.NewLine;
            Assert.EndsWith($" :: failed: ERROR: outer{nl}inner{nl} StackTrace: {error.StackTrace}", Assert.Single(_log.Lines));
            Assert.StartsWith("error ", _log.Lines[0]);
        }

        [Fact]
        public void StartAndFinishMethod_LogTheCallingMember()
        {
            _log.StartMethod();
            _log.FinishMethod();

            const string member = nameof(StartAndFinishMethod_LogTheCallingMember);
            Assert.EndsWith($"Function :: {member} :: Start:", _log.Lines[0]);
            Assert.EndsWith($"Function :: {member} :: Finish:", _log.Lines[1]);
            // Only the second line's level is checked, so Finish is expected at info level.
            Assert.StartsWith("info ", _log.Lines[1]);
        }
    }

    public class StringExtensionTests
    {
        private sealed class Sample
        {
            public string Name { get; set; }
        }

        [Fact]
        public void TryDeserialize_GoodJson_GivesTheObject()
        {
            Assert.Equal("x", "{\"Name\":\"x\"}".TryDeserialize<Sample>().Name);
        }

        [Fact]
        public void TryDeserialize_BadJson_IsLoggedAndRethrown()
        {
            // Reading Shared first makes sure PluginContext is initialized before TryDeserialize
            // runs.
            var terminal = FakeTerminal.Shared;

            // ThrowsAny also accepts subclasses of JsonException, whichever one the truncated
            // input raises.
            Assert.ThrowsAny<JsonException>(() => "{\"Name\":".TryDeserialize<Sample>());
            Assert.Contains(terminal.Lines, line => line.StartsWith("error ") && line.Contains("TryDeserialize :: "));
        }
    }
}
