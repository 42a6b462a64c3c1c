/// <summary>
/// Writes state to a SaveDict and restores it from one.
/// </summary>
public interface ISavable {
	SaveDict GetSaveDict();
	void LoadSaveDict(SaveDict saveDict);
}
