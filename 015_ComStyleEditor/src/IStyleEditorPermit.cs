/*
 * Declares four parameterless bool checks: Browse, Create, Modify and Delete.
 */
using Any.Engine;
namespace Com_StyleEditor
{
	public interface IStyleEditorPermit
	{
		bool Browse();
		bool Create();
		bool Modify();
		bool Delete();
	}
}
