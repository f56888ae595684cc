// The framework's configuration namespace, which PageEditorManager.SettingStyleActions.cs imports. Nothing of it is
// used there, so the namespace is declared empty.
namespace Any.Config
{
}
