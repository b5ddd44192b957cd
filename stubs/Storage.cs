// Stand-in for Microsoft.Xna.Framework.Storage, which MonoGame does not have: only `using` lines
// name it, so it declares the namespace and nothing more (the saving is done by EasyStorage.cs).
namespace Microsoft.Xna.Framework.Storage
{
}
