/*
 * Spawns and recycles platforms through the ObjectPool on this same object, and handles game over
 * and restart. Start lays out seven platforms below the origin. PrefabsSpawner and TuyaSpawner add
 * more on request, choosing from platformPrefabs by difficulty and giving each a random yaw. Die
 * freezes time and flags TouchTest, Click clears the static pool and reloads the scene, and the
 * Get*M methods hand shared materials to PA_Controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour
{
    public Material aliveColor;
    public Material dieColor;
    public Material playerM;
    public  Transform randomer;
    public float speed;
    public UIController UIctrl;

    public static GameController instance;
    /// <summary>
    /// Entries are Resources prefab names; C_00 to C_06 appear twice so both index ranges used by
    /// SetPrefabs can reach them.
    /// </summary>
    public static string[] platformPrefabs = { "C_00", "C_01", "C_02", "C_03", "C_04", "C_05", "C_06", "C_00", "C_01", "C_02", "C_03", "C_04", "C_05", "C_06", "C_07", "M_00", "M_01", "M_02", "M_03", "W_00" };

    private void Awake()
    {
        
    }
    void Start()
    {
        // instance is assigned in Start, not Awake, so it is null until this Start has run.
        instance = this;
        for (int i=0;i<7;i++)
        {
            // Platforms are stacked 1.5 units apart: i=0 gives y=-2.5 and i=6 gives y=-11.5.
            var position = new Vector3(0,-1-1.5f*(i+1),0);
            GetComponent<ObjectPool>().Get(instance.SetPrefabs(i), position, instance.RandomEulerAngles(), transform);
        }
    }
    public Quaternion RandomEulerAngles()
    {

        // The randomer transform converts a random yaw into a Quaternion and keeps that rotation
        // afterwards.
        randomer.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
        return randomer.transform.rotation;
    }
    public string SetPrefabs(int lvhard) 
    {

        if (lvhard < 10)
        {
            // Ceil of a value in [0,7] gives an index from 0 to 7; for example, 3.2 gives 4, which
            // is C_04.
            var platform = (int)Mathf.Ceil(Random.Range(0f, 7f));
            return (platformPrefabs[platform]);
        }
        else
        {
            // From difficulty 10 upward, ceil of [7,19] picks indices 7 to 19, the only range that
            // reaches C_07, the M_ entries and W_00.
            var t = (int)Mathf.Ceil(Random.Range(7f, platformPrefabs.Length-1));
            return (platformPrefabs[t]);
        }
    }

    public void PrefabsSpawner(Vector3 spawnPos,int hardLv)
    {
        GetComponent<ObjectPool>().Get(instance.SetPrefabs(hardLv), spawnPos, instance.RandomEulerAngles(), transform);
    }
    public void TuyaSpawner (Vector3 cPoint,Quaternion rQua, Transform parent)
    {
        GetComponent <ObjectPool>().Get("Tuya", cPoint, rQua, parent);
    }

    public void Die()
    {
        UIctrl.SetBestP();
        // A timeScale of 0 halts time-scaled movement until Click sets it back to 1.
        Time.timeScale = 0;
        GetComponent<TouchTest>().isDie = true;
        foreach (PA_Controller t in GetComponentsInChildren<PA_Controller>())
        {
            // 0.5 is already past the 0.4 limit in PA_Controller.Broke, so any platform that is
            // breaking goes straight to its reset branch.
            t.timeCount = 0.5f;
        }
    }
    public void Click()
    {
        // The pool dictionary is static and outlives the scene load, so it is emptied first to
        // keep Get from returning objects from the unloaded scene.
        GetComponent<ObjectPool>().ClearPool();
        GetComponent<TouchTest>().isDie = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("MainScene");
    }
    public Material GetPlayerM()
    {
        return playerM;
    }
    public Material GetDieM()
    {
        return dieColor;
    }
    public Material GetAliveM()
    {
        return aliveColor;
    }
    public float FindMinPos()
    {
        // Returns the lowest world y among the transforms that carry child BoxColliders.
        BoxCollider[] boxC = GetComponentsInChildren<BoxCollider>();
        float[] minPos = new float[boxC.Length];
        for (int i = 0; i < boxC.Length; i++) 
        {
            minPos[i] = boxC[i].transform.position.y;
        }
        return Mathf.Min(minPos);
    }
}
