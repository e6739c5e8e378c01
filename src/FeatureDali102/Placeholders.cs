// Placeholders: the plug-in's own constants and texts are hidden behind ConstantProvider.cw and
// ResourceText.ct, whose real tables are not here. They are not decoded: each hands back its
// argument, so cw(n) gives n and ct(id) gives the id as text.
namespace FeatureDali102
{
    internal static class ConstantProvider
    {
        internal static int cw(int index) => index;
    }

    internal static class ResourceText
    {
        internal static string ct(int id) => id.ToString();
    }
}
