/// <summary>
/// Storage contract to load or save a Savable profile and delete by pattern.
/// </summary>
public interface ISaveProvider {
    void Load(Savable profile);
    void Save(Savable profile);
    void DeleteAll(string pattern);
}
