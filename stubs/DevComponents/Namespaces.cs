// Stand-in for DevComponents DotNetBar (commercial, not served): the code names the AdvTree and
// SuperGrid namespaces in using directives only and uses no type of them; a namespace exists for the
// compiler once it holds a type, so each holds this one marker.
namespace DevComponents.AdvTree
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevComponents.DotNetBar.SuperGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevComponents.DotNetBar.SuperGrid.Style
{
    internal static class NamespaceMarker
    {
    }
}
