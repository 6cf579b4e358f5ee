using UnityEngine;
public class MaidPrefabScript : MonoBehaviour
{
    [SerializeField]
    private LAppModelProxy proxy;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// proxy comes from the inspector; if it is left unassigned, this call throws.
    /// </summary>
    public void setData(User_maid _vo)
    {
        proxy.setData(_vo);
    }
    

    // Update is called once per frame
    void Update()
    {
        
    }
}
