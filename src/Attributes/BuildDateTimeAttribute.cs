/*
 * Assembly attribute that keeps a build date as text and turns it into a DateTime only when it is
 * read.
 */
using System;
using System.Globalization;

namespace Resto.Front.Api.SOP597.Attributes
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal sealed class BuildDateTimeAttribute : Attribute
    {
        private readonly string _date;

        /// <summary>
        /// Parsing runs on every read, so text that is not in dd.MM.yyyy form throws
        /// FormatException here, not in the constructor.
        /// </summary>
        public DateTime BuildDateTime => DateTime.ParseExact(_date, "dd.MM.yyyy", new CultureInfo("ru-Ru"));

        public BuildDateTimeAttribute(string buildDateTime)
        {
            _date = buildDateTime;
        }
    }
}
