/*
 * Once at start, copies the inspector-set sorting layer name and order onto this object's
 * Renderer.
 */
using UnityEngine;

public class SoringLayer : MonoBehaviour {

    public string LayerName;
    public int LayerId;

    void Start()
    {
        transform.GetComponent<Renderer>().sortingLayerName = LayerName;
        transform.GetComponent<Renderer>().sortingOrder = LayerId;
    }


}
