// The framework's configuration namespace, which PageEditorManager.3.cs imports. Nothing of it is
// used there, so the namespace is declared empty.
namespace Any.Config
{
}
