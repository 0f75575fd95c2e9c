/*
 * Allowed once per property and marked inheritable, this attribute only stores display keys and
 * flags as plain values, leaving all interpretation to whatever reads it.
 */
using System;
using System.Runtime.CompilerServices;

namespace BilesenSeti.Controls.Properties
{
    /// <summary>
    /// Tasarim yuzeyinde PropertyGrid'e verilen gorunumu, dil/tema anahtarlarini,
    /// editor tipini ve grafik/baglama gereksinimlerini bir ozellik uzerine yazan
    /// odaklanmis bir niteliktir.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class GridPropertyAttribute : Attribute
    {
        /// <summary>
        /// Each key stays null unless set in the attribute usage.
        /// </summary>
        public string? Category { get; set; }
        public string? DisplayNameKey { get; set; }
        public string? DescriptionKey { get; set; }
        public string? EditorKey { get; set; }
        public string? ValueProviderKey { get; set; }
        public bool IsLength { get; set; }
        public bool IsBindable { get; set; }
        public bool IsAppearance { get; set; }
        public bool IsExpandable { get; set; }
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Defaults to 0, so properties without an explicit value share the same position.
        /// </summary>
        public int Order { get; set; }
    }
}
