/*
 * Shows a floating "+N" score popup: while plusOn is set, each frame writes the UIController's
 * ppCount into the child Text, lowers its alpha by 0.05 and raises it 5 units. Once fully
 * transparent, it puts itself back into the ObjectPool held by the GameController object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PPController : MonoBehaviour
{
    public bool plusOn = false;
    Text childTx = null;
    public UIController UIctrl;
    Vector3 startVector3 = new Vector3(-2, 425, 0);
    Color startColor = new Color(1, 0.75f, 0.03f, 1);
    // Start is called before the first frame update
    void Start()
    {
        plusOn = true;
        childTx = GetComponentInChildren<Text>();
        UIctrl = GameObject.Find("Canvas").GetComponent<UIController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (plusOn)
        {
            ShowPlus();
        }

    }
    void ShowPlus()
    {
        childTx.text = "+" + UIctrl.ppCount;
        childTx.color = new Color(childTx.color.r, childTx.color.g, childTx.color.b, childTx.color.a - 0.05f); //알파값
        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, GetComponent<RectTransform>().localPosition.y + 5, GetComponent<RectTransform>().localPosition.z);
        if (childTx.color.a <= 0)
        {
            plusOn = false;
            // Restores the start position and full-alpha colour before pooling, so a reused popup
            // fades in from the top again; from alpha 1 this takes about 20 frames.
            GetComponent<RectTransform>().localPosition = startVector3;
            childTx.color = startColor;
            GameObject.Find("GameController").GetComponent<ObjectPool>().Return(gameObject);
        }
    }
}
