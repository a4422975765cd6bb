/*
 * Pre-instantiates a fixed number of copies of a prefab that carries an IPoolableGameObject
 * component, then hands out the first copy that reports itself available. Start must run before
 * IsAnyAvailable or GetObjectFromPool, because both walk the list it creates. Availability is held
 * in each object's component, not in this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolBuilder : MonoBehaviour
{
    public GameObject _poolabeGameObject;
    public int _poolSize = 1;
    private List<GameObject> _poolableObjects;

    public bool IsAnyAvailable {

        get {
            bool available = false;
            foreach (GameObject o in _poolableObjects) {
                IPoolableGameObject component = o.GetComponent<IPoolableGameObject>();
                if (component.IsAvailable) {
                    available = true;
                    break;
                }
            }
            return available;
        }
    } 

	// Use this for initialization
	void Start () {

        // Checks the prefab once, so every clone is known to carry the interface before the loop
        // relies on it.
        IPoolableGameObject poolableInterface = _poolabeGameObject.GetComponent<IPoolableGameObject>();
        if (poolableInterface == null)
        {
            throw new UnityException(GetType().Name + ": Pool object is not of type IPoolableGameObject");
        }

        _poolableObjects = new List<GameObject>();
        for (int i = 0; i < _poolSize; i++) {
            GameObject obj = (GameObject)Instantiate(_poolabeGameObject);
            IPoolableGameObject component = obj.GetComponent<IPoolableGameObject>();
            // Each clone is put into its pooled state before it is stored.
            component.ResetForPool();
            _poolableObjects.Add(obj);
        }
    }
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Returns null when every object is taken, because the pool never grows; the chosen object is
    /// marked as taken through its own component.
    /// </summary>
    public GameObject GetObjectFromPool() {
        GameObject obj = null;
        foreach (GameObject o in _poolableObjects) {
            IPoolableGameObject component = o.GetComponent<IPoolableGameObject>();
            if (component.IsAvailable) {
                component.RetrieveFromPool();
                obj = o;
                break;
            }
        }
        return obj;
    }
}
