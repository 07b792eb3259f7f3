/*
 * Pre-creates instances of each prefab in objectPrefabs when the component wakes, optionally
 * taking per-prefab counts from a text resource, and keeps spare instances in lists that share
 * their index with objectPrefabs and amountToBuffer. Callers take instances with GetObjectForType
 * and hand them back with PoolObject, and both look prefabs up by name, so every instance must
 * keep its prefab's exact name. Pooled instances are parented under this GameObject and
 * deactivated, except prefabs listed in DoNotParent. DumpHighwaterMarks raises buffer amounts to
 * the largest spare count seen and reports each raise as an analytics event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{

    public GameObject[]	objectPrefabs;
	/// <summary>
	/// Slot i holds the spare instances of objectPrefabs[i]; ResetPool builds a new set of lists.
	/// </summary>
	public List<GameObject>[] pooledObjects;

	/// <summary>
	/// Slots past the end of this array are buffered with defaultBufferAmount instead.
	/// </summary>
	public int[] amountToBuffer;
	/// <summary>
	/// Set to this component's own GameObject in Awake; being parented under it is what
	/// IsObjectCurrentlyInPool treats as being in the pool.
	/// </summary>
	protected GameObject containerObject;
	public int defaultBufferAmount = 3;

    /// <summary>
    /// Prefabs named here are neither reparented nor activated or deactivated on take or return, so
    /// their placement and active state stay with the caller.
    /// </summary>
    public GameObject[] DoNotParent;

    [Tooltip("Optional: the name of a text file containing the tuned amounts for this pool.")]
    public string TuningFile;

    protected virtual void Awake() {
		containerObject = this.gameObject;


        if (!String.IsNullOrEmpty(TuningFile))
        {
            // Load the file from resources.
            TextAsset Data = (TextAsset)Resources.Load("Pools/" + TuningFile, typeof(TextAsset));

            string[] contents = Data.text.Split('\n');
            // The new array starts as all zeros, so once a tuning file is used, any prefab the
            // file does not name gets zero instances rather than defaultBufferAmount.
            amountToBuffer = new int[objectPrefabs.Length];

            for (int line = 0; line < contents.Length; line++)
            {
                if (!String.IsNullOrEmpty(contents[line]))
                {
                    // Syntax: prefab_name = amount
                    string[] bits = contents[line].Split('=');
                    if (bits.Length != 2)
                    {
                        Debug.LogError("Malformed line " + contents[line] + "  in tuning file " + TuningFile);
                    }
                    else
                    {
                        string prefab_name = bits[0].Trim();
                        string amount_text = bits[1];
                        int amount;
                        bool result = int.TryParse(amount_text, out amount);
                        if (!result)
                        {
                            Debug.LogError("Malformed amount " + contents[line] + "  in tuning file " + TuningFile);
                        }
                        else
                        {
                            // Every prefab with the matching name is set, and a later line for the
                            // same name overwrites an earlier one.
                            for (int i = 0; i < objectPrefabs.Length; i++)
                            {
                                if (objectPrefabs[i].name == prefab_name)
                                {
                                    amountToBuffer[i] = amount;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs after parsing so the tuned amounts decide how many instances are created.
        ResetPool();
	}

    protected virtual void OnDestroy() {
    }

    /// <summary>
    /// Returns the front spare of the first prefab whose name matches; with none left, a fresh copy
    /// is made unless onlyPooled is true. Null means the name is unknown, or no spare was left
    /// while onlyPooled was true.
    /// </summary>
    public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		for(int i = 0; i < objectPrefabs.Length; i++) {
			GameObject prefab = objectPrefabs[i];
			if(prefab.name == objectType) {
				if(pooledObjects[i].Count > 0) {
					GameObject pooledObject = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    if (ShouldParent(pooledObject))
                    {
						pooledObject.transform.parent = null;
                        pooledObject.SetActive(true);
                    }

				    return pooledObject;
				}
				else if(!onlyPooled) {
					GameObject go = GameObject.Instantiate(prefab);
					// Instantiate gives the copy a "(Clone)" suffix; restoring the prefab name
					// lets PoolObject find its slot later.
					go.name = prefab.name;
					return go;
				}
				break;
			}
		}

		return null;
	}

    /// <summary>
    /// Gives the configured buffer amount for the prefab, not how many spares are left; unknown
    /// names give 0.
    /// </summary>
    public int GetNumObjectsForType(string objectType)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            GameObject prefab = objectPrefabs[i];
            if (prefab.name == objectType)
            {
                return amountToBuffer[i];
            }
        }

        return 0;
    }

	/// <summary>
	/// The object is added without checking whether it is already in the list, so returning the
	/// same instance twice stores it twice. An object whose name matches no prefab is logged and
	/// left untouched.
	/// </summary>
	public void PoolObject(GameObject obj) {
		if (obj == null) {
			Debug.LogWarning("Trying to pool a null object!");
			return;
		}

		for(int i = 0; i < objectPrefabs.Length; i++) {
			if(objectPrefabs[i].name == obj.name) {
                if (ShouldParent(obj))
                {
					obj.transform.parent = containerObject.transform;
                    obj.SetActive(false);
				}
				pooledObjects[i].Add(obj);
				return;
			}
		}

		Debug.LogError("Unable to pool " + obj.name + " in pool " + this.name);
	}

	public void DebugPrintPoolSizes() {
		Debug.Log("=== Object Pool Count ===");
		for(int i = 0; i < pooledObjects.Length; i++) {
			Debug.Log(objectPrefabs[i].name + ": " + pooledObjects[i].Count);	
		}
		Debug.Log("=========================");
	}

	/// <summary>
	/// True for any registered prefab name, even when its list has no spares.
	/// </summary>
	public bool IsObjectTypePooled(string name) {
		for(int i = 0; i < objectPrefabs.Length; i++) {
			if(objectPrefabs[i].name == name) {
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Membership is judged by parent only, so DoNotParent objects never count as pooled, and an
    /// object moved here with ReparentObject counts even if it was never added to a list.
    /// </summary>
    public bool IsObjectCurrentlyInPool(GameObject go)
    {
        return (go.transform.parent == containerObject.transform);
    }

    bool ShouldParent(GameObject obj)
    {
        bool result = true;
        for (int i = 0; i < DoNotParent.Length; i++)
        {
            if (DoNotParent[i].name == obj.name)
            {
                result = false;
                break;
            }
        }

        return result;
    }

    public void ReparentObject(GameObject obj)
    {
        obj.transform.parent = containerObject.transform;
    }

    /// <summary>
    /// Fills any missing array with an empty one so the loops below can run on a component set up
    /// without inspector data. The old lists are replaced, while instances already created stay
    /// under the container.
    /// </summary>
    public void ResetPool() {
        if (objectPrefabs == null) {
            objectPrefabs = new GameObject[0];
        }
        if (amountToBuffer == null) {
            amountToBuffer = new int[0];
        }
        if (DoNotParent == null) {
            DoNotParent = new GameObject[0];
        }

		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		int index = 0;
		foreach (GameObject	prefab in objectPrefabs) {
			pooledObjects[index] = new List<GameObject>();

			int numToBuffer;
			// For example, with four prefabs and two tuned amounts, slots 2 and 3 each get
			// defaultBufferAmount copies.
			if(index < amountToBuffer.Length) {
				numToBuffer = amountToBuffer[index];
			}
			else {
				numToBuffer = defaultBufferAmount;
			}

			if (prefab == null) {
				Debug.LogError("Null prefabs are not allowed in object pool " + this.name);
			}

			// Pool buffered objects.
			for(int i = 0; prefab != null && i < numToBuffer; i++) {
				GameObject instance = GameObject.Instantiate(prefab);
				instance.name = prefab.name;
				PoolObject(instance);			
			}
			index++;
		}
	}

	public void SetName(string name) {
		containerObject.name = name;
	}

    // Check if the pool buffer amount is less than the highwater mark, and increase it.
    public void DumpHighwaterMarks()
    {
        if (amountToBuffer != null)
        {
            if (amountToBuffer.Length < pooledObjects.Length)
            {
                // Array.Resize pads with zeros, so added slots start at zero and are raised by the
                // loop below.
                Array.Resize(ref amountToBuffer, pooledObjects.Length);
            }

            for (int i = 0; i < pooledObjects.Length; i++)
            {
                // Takes the largest of the current amount, the spares now in the list and the
                // default. For example, an amount of 2 with 5 spares becomes 5 and is reported. A
                // slot tuned to 0 is raised to the default and reported even with no spares. Only
                // spares sitting in the lists are counted, so a peak shows up only after those
                // objects have been returned.
                int count = Mathf.Max(amountToBuffer[i], pooledObjects[i].Count);
                count = Mathf.Max(count, defaultBufferAmount);
                if (count > amountToBuffer[i])
                {
                    amountToBuffer[i] = count;
                    var data = new Dictionary<string, object>();
                    data.Add("level", GameLogic.GetInstance().GetLevelScene());
                    data.Add("prefab", objectPrefabs[i].name);
                    data.Add("count", count);
                    UnityEngine.Analytics.Analytics.CustomEvent("PoolOverflow", data);
                }
            }
        }
    }
}
