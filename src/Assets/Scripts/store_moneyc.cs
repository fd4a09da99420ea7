using UnityEngine;

public class store_moneyc : MonoBehaviour
{
    public TextMesh moneyc;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so the balance follows purchases made on the cards.
        moneyc.text = game.moneyc.ToString();
    }
}
