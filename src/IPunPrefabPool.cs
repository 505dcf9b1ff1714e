/// <summary>
/// Defines the methods a prefab pool must implement so that PUN can use it.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>An Instantiate call is mapped to this methods.</summary>
    UnityEngine.GameObject Instantiate(string prefabId, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);

    /// <summary>Destroy is called for each GameObject that PUN "network-destroys".</summary>
    void Destroy(UnityEngine.GameObject gameObject);
}
