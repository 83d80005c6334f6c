/*
 * Runs the score display. Start reads the saved best score from a text file in persistent storage
 * and shows it, PointPlus(int) adds to the running total, and SetBestP saves the total when it
 * beats that best. The PointPlus overload without arguments and LBQ take effect objects from the
 * pool as children of this object and switch them on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;

public class UIController : MonoBehaviour
{
    private int bestPbyint;
    public TextAsset _TextAsset;
    public int ppCount;
    private int point;
    public GameObject screen;
    public GameObject bestP;
    private Text pointCount;
    public ObjectPool ObjPool;

    void Start()
    {
        if (File.Exists(Application.persistentDataPath + "/BestPoint.txt"))
        {
            // int.Parse throws if the file holds anything but an integer, so Start would stop
            // before the labels are set.
            bestPbyint = int.Parse(File.ReadAllText(Application.persistentDataPath + "/BestPoint.txt"));
        }
        else
        {
            bestPbyint = 0;
        }

        point = 0;
        // This takes the first Text found on this object or its children, so the score label must
        // come first in that search.
        pointCount = GetComponentInChildren<Text>();
        bestP.GetComponent<Text>().text = "最佳: " + bestPbyint;
    }

    public void PointPlus (int i)
    {
        // ppCount keeps only the latest amount added, while point adds them all up.
        ppCount = i;
        point += i;
        pointCount.text = point.ToString();
    }

    public void SetDieScreen()
    {
        screen.SetActive(true);
    }

    public void SetLiveScreen()
    {
        screen.SetActive(false);
    }

    public void DistroBestP()
    {
        bestP.SetActive(false);
    }

    public void PointPlus()
    {
        GameObject PPObj = ObjPool.Get("PlusPiontPrefab", gameObject.transform) as GameObject;
        PPObj.GetComponent<PPController>().plusOn = true;
    }

    public void LBQ()
    {
        GameObject LBQObj = ObjPool.Get("LBQPrefab", gameObject.transform) as GameObject;
        LBQObj.GetComponent<LBQController>().lbqOn = true;
    }

    public void SetBestP()
    {
        // bestPbyint is not updated here, so it keeps the value loaded at Start, and each later
        // call with a higher point writes the file again.
        if (bestPbyint < point)
        {
            File.WriteAllText(Application.persistentDataPath + "/BestPoint.txt", point.ToString(), Encoding.UTF8);
        }
    }
}
