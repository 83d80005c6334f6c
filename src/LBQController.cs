/*
 * Animates a pooled floating text that fades and rises each frame, then resets itself and returns
 * to the ObjectPool.
 */
using UnityEngine;
using UnityEngine.UI;
public class LBQController : MonoBehaviour
{
    /// <summary>
    /// These are restored before pooling so the next Get shows the text in its starting state.
    /// </summary>
    private Vector3 startVector3 = new Vector3(280, 550, 0);
    private Color startColor = new Color(0.21f,0.85f,0.14f,1);
    public bool lbqOn;
    private Text childTx;
    

    void Start()
    {
        lbqOn = true;
        childTx = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (lbqOn)
        {
            ShowLBQ();
        }
    }
    private void ShowLBQ()
    {
        // Alpha drops 0.05 and y rises 5 each frame, so starting from alpha 1 it takes about 20
        // frames and ends about 100 units higher.
        childTx.color = new Color(childTx.color.r,childTx.color.g,childTx.color.b, childTx.color.a-0.05f);
        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, GetComponent<RectTransform>().localPosition.y + 5, GetComponent<RectTransform>().localPosition.z);
        if(childTx.color.a<=0)
        {
            lbqOn = false;
            GetComponent<RectTransform>().localPosition = startVector3;
            childTx.color = startColor;
            GameObject.Find("GameController").GetComponent<ObjectPool>().Return(gameObject);
        }
    }
}
