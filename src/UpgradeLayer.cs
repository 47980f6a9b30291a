using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// These fields are filled elsewhere; this script never reads or sets them.
/// </summary>
public class UpgradeLayer : MonoBehaviour
{
    public GameObject imgAppbgObj;
    public Text txtMsg;

    public Image proBar;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
