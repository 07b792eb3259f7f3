// Stand-in for the outside namespace Tools that GameLogic imports: nothing from it is used.
namespace Tools
{
    // A namespace reaches another assembly only through a type; this one is hidden and does nothing.
    internal static class ToolsNamespace
    {
    }
}
