/*
 * Gives typed access to two icons and seventy-one bitmaps stored in the assembly's embedded
 * resources. Every getter first calls GetResourceManager, which creates one shared ResourceManager
 * on first use and returns it afterward. The getter then asks that manager for one named object
 * and casts it to Icon or Bitmap. The name of each entry comes from StringLookup.akh, given a
 * numeric key that is fixed for that getter. The culture used for every lookup is held in one
 * static field, which SetResourceCulture sets and all getters read, so changing it affects every
 * later call.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

/// <summary>
/// DebuggerNonUserCode makes a debugger using Just My Code step over these members, and
/// GeneratedCode marks the class as tool output. Both attributes affect tooling only, not behaviour
/// at run time.
/// </summary>
[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal sealed class ImageResources
{
    /// <summary>
    /// Holds the single ResourceManager for the class. It stays null until GetResourceManager first
    /// runs, and is reused by every getter after that.
    /// </summary>
    private static ResourceManager resourceManager;
    /// <summary>
    /// Culture passed to every GetObject call. It starts as null, and ResourceManager then falls
    /// back to the current thread's UI culture, so images follow the UI language unless a culture
    /// is set here.
    /// </summary>
    private static CultureInfo resourceCulture;

    /// <summary>
    /// All members are static, so this instance constructor has no state to set up and nothing in
    /// the class needs an instance.
    /// </summary>
    internal ImageResources()
    {
    }

    /// <summary>
    /// Creates the manager lazily, so the resource base name is only resolved and the manager only
    /// built when an image or icon is first requested. Every later call returns the cached instance
    /// unchanged.
    /// </summary>
    internal static ResourceManager GetResourceManager()
    {
        // Reference comparison against null, so the manager is built only when the field is still
        // unset.
        if (object.ReferenceEquals(resourceManager, null))
        {
            // The base name comes from StringLookup.akh and is searched for in the assembly that
            // defines this class. Culture-specific variants are taken from satellite assemblies of
            // that assembly when a non-neutral culture applies.
            ResourceManager manager = new ResourceManager(StringLookup.akh(1831304918), typeof(ImageResources).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }

    /// <summary>
    /// Returns whatever SetResourceCulture last stored, or null if it was never called, which means
    /// lookups use the current UI culture.
    /// </summary>
    internal static CultureInfo GetResourceCulture() => 
        resourceCulture;

    /// <summary>
    /// Passing null restores lookups based on the current UI culture. Objects already returned are
    /// not affected; only later getter calls see the new culture.
    /// </summary>
    internal static void SetResourceCulture(CultureInfo culture)
    {
        resourceCulture = culture;
    }

    /// <summary>
    /// Looks up its entry name through StringLookup.akh on every call, then fetches and casts the
    /// object. This class keeps no cache of the returned icon.
    /// </summary>
    internal static Icon GetIcon1()
    {
        // GetObject returns null when the named entry is missing for both the chosen culture and
        // the neutral fallback. A missing resource file for the base name makes ResourceManager
        // throw instead.
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305010), resourceCulture);
        // A null result casts to a null Icon without error. A stored object of another type causes
        // an InvalidCastException here.
        return (Icon) obj;
    }

    /// <summary>
    /// Same pattern as the icon getters but cast to Bitmap. Callers must handle a null return if
    /// the entry is absent for the culture chain.
    /// </summary>
    internal static Bitmap GetBitmap1()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304967), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap2()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304988), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap3()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305073), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// The second of the two icon getters; all other getters in the class return Bitmap. Its key
    /// differs from GetIcon1's, so it resolves to a different entry name.
    /// </summary>
    internal static Icon GetIcon2()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305045), resourceCulture);
        return (Icon) obj;
    }

    internal static Bitmap GetBitmap4()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305124), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap5()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305137), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap6()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305102), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap7()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305114), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap8()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305199), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap9()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305208), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// Like every getter here, this one differs from its neighbours only in the numeric key handed
    /// to StringLookup.akh. Changing that key changes which resource entry is read, and the type
    /// cast below must still match the stored object.
    /// </summary>
    internal static Bitmap GetBitmap10()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831305168), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap11()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303223), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap12()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303181), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap13()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303267), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap14()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303239), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap15()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303263), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap16()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303348), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap17()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303309), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap18()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303407), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap19()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303367), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap20()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303390), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// Each call goes through GetResourceManager again, which is cheap after the first call because
    /// it only returns the cached field.
    /// </summary>
    internal static Bitmap GetBitmap21()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303487), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap22()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303454), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap23()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303542), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap24()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303500), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap25()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303585), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap26()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303558), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap27()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303578), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap28()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303666), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap29()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303626), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap30()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303713), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap31()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303738), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap32()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303700), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// Adding a new image means adding a getter of this shape with its own key. The resource entry
    /// must exist under that name in the base resources, or the getter returns null.
    /// </summary>
    internal static Bitmap GetBitmap33()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303782), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap34()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303798), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap35()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303749), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap36()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303841), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap37()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303809), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap38()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303909), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap39()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303873), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap40()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303968), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap41()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303994), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap42()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831303956), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// The result depends on resourceCulture at the moment of the call. For example, a culture set
    /// after GetBitmap1 was read still applies to this lookup.
    /// </summary>
    internal static Bitmap GetBitmap43()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304045), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap44()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304051), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap45()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304056), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap46()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304027), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap47()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304126), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap48()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304080), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap49()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304167), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap50()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304188), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap51()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831304145), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// Keys need not follow the getter numbering; this key drops to a different range from
    /// GetBitmap51's, and only the string that StringLookup.akh returns for it decides the entry.
    /// </summary>
    internal static Bitmap GetBitmap52()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273525), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap53()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273480), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap54()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273579), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap55()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273549), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap56()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273634), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap57()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273607), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap58()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273627), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap59()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273696), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap60()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273671), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap61()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273694), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap62()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273781), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// A wrong key here gives a null Bitmap at run time rather than a compile error, since entry
    /// names are resolved only when the method runs.
    /// </summary>
    internal static Bitmap GetBitmap63()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273743), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap64()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273753), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap65()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273842), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap66()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273797), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap67()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273895), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap68()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273913), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap69()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273882), resourceCulture);
        return (Bitmap) obj;
    }

    internal static Bitmap GetBitmap70()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273969), resourceCulture);
        return (Bitmap) obj;
    }

    /// <summary>
    /// The last bitmap getter in the class. Its key and cast follow the same rules as all the
    /// others, and a missing entry again yields null.
    /// </summary>
    internal static Bitmap GetBitmap71()
    {
        object obj = GetResourceManager().GetObject(StringLookup.akh(1831273928), resourceCulture);
        return (Bitmap) obj;
    }
}
