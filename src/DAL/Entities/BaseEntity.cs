using System.ComponentModel.DataAnnotations;

namespace Resto.Front.Api.SOP597.DAL.Entities
{
    /// <summary> Entity. </summary>
    /// <typeparam name="TKey">The type of the Id.</typeparam>
    internal class BaseEntity<TKey>
    {
        /// <summary> Id. </summary>
        [Key]
        public TKey Id { get; set; }
    }
}
