using UnityEngine;

[ExecuteInEditMode()]
public class text3d : MonoBehaviour
{
    public string layer;
    // Use this for initialization
    void Start()
    {
        // Sets the sorting layer so the text draws among sprites, in the editor as well.
        GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerName = layer;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
