/*
 * Shows a pooled red-dot image for one named node. The controller registers with
 * RedNodeEventManager under nodeName. Each bool delivered to GetEventData makes sure an image
 * exists and sets its visibility, gated by _curOpen. The image is spawned from a pool chosen by
 * image type, placed under addParent or this object, scaled and, if postionSet, positioned at pos;
 * it goes back to the pool on removal or destroy.
 */
using UnityEngine;

namespace RedMessage
{
    public class RedNodeController : MonoBehaviour
    {
        [SerializeField]
        Vector2 pos = new Vector2(50, 50);
        [SerializeField]
        RedNodeImgType imgType;
        [SerializeField]
        public bool postionSet = true;
        [SerializeField]
        Vector3 redScale = new Vector3(1, 1, 1);
        [SerializeField]
        RedNodeImage img;
        public string nodeName = "";
        [SerializeField]
        string serverRedID = "";
        Transform addParent;
        /// <summary>
        /// True only for an image that came from the pool; RemoveImg returns the image to the pool
        /// only in that case.
        /// </summary>
        bool isLoad = false;
        /// <summary>
        /// Local switch combined with visibility: while false, the image stays hidden whatever the
        /// node state.
        /// </summary>
        bool _curOpen = true;
        /// <summary>
        /// Pool ids for each image type, shared by all controllers; the index matches RED_TYPE and
        /// CAHE_NUM, so RedNodeImgType values must be 0 or 1.
        /// </summary>
        static int[] POOL_ID = new int[2] { -1, -1 };
        static string[] RED_TYPE = new string[2] { "red_small", "red_big" };
        static int[] CAHE_NUM = new int[2] { 10, 5 };
        
        public void ClearImg() {
            RemoveImg();
        }
        void Awake()
        {
            if (nodeName != "")
            {
                AddEvent();
            }
        }
        public void SetPostion(Vector2 v2)
        {
            pos = v2;
            UpdateUI();
        }
        public void SetPosition(int x,int y)
        {
            SetPostion(new Vector2(x, y));
        }
        public void SetScale(Vector2 scale)
        {
            redScale = scale;
            if (img != null)
            {
                img.SetScale(scale);
            }
        }

        public void SetRed(bool visible)
        {
            // With no image yet, UpdateUI spawns one first. If that fails the component destroys
            // itself and img stays null, which is why img is checked again afterwards.
            if (img != null)
            {
                img.SetActive(_curOpen && visible);
                return;
            }
            UpdateUI();
            if (img != null)
            {
                img.SetActive(_curOpen && visible);
            }
        }

        public void SetNodeType(RedNodeImgType imgType)
        {
            RemoveImg();
            this.imgType = imgType;
            UpdateUI();
            
        }

        /// <summary>
        /// Calls CreatePool for the current type on every call, spawns an image only when none is
        /// held, and reapplies scale and position each time.
        /// </summary>
        public void UpdateUI()
        {
            CreatePool(imgType);
            if (img == null)
            {
                try
                {
                    RectTransform imgObj = ObjectPoolManager.Spawn(POOL_ID[(int)imgType]).transform as RectTransform;
                    img = imgObj.gameObject.GetComponent<RedNodeImage>();
                    imgObj.transform.localScale = Vector3.one;
                    Transform parent = null;
                    if (addParent != null)
                    {
                        parent = addParent;
                    }
                    else
                    {
                        parent = gameObject.transform;
                    }
                    imgObj.SetParent(parent, false);
                    isLoad = true;
                }
                catch
                {
                    // If spawning or setup throws, the controller unregisters, drops any image and
                    // destroys itself immediately, so it receives no further events.
                    Debug.LogError("RedNodeController:"+nodeName);
                    RedNodeEventManager.RemoveEventList(nodeName, this);
                    RemoveImg();
                    DestroyImmediate(this);
                    return;
                }

            }
            img.SetScale(redScale);
            if (postionSet)
            {
                (img.transform as RectTransform).anchoredPosition = pos;
            }

        }

        /// <summary>
        /// Moves an existing image at once; a null tf falls back to this object's transform, and
        /// any later spawn also uses addParent.
        /// </summary>
        public void SetParent(Transform tf)
        {
            addParent = tf;
            if (img != null)
            {
                if (addParent != null)
                {
                    tf = addParent;
                }
                else
                {
                    tf = gameObject.transform;
                }
                img.transform.SetParent(tf, false);
            }
        }

        private void CreatePool(RedNodeImgType rt)
        {
           GameObject redSmall = LoadManager.GetBundleAsset<GameObject>("town/ui", RED_TYPE[(int)rt]);
           POOL_ID[(int)rt] = ObjectPoolManager.CreatePool(redSmall, CAHE_NUM[(int)rt]);
            
        }

        void OnDestroy()
        {
            RedNodeEventManager.RemoveEventList(nodeName, this);
            RemoveImg();
        }

        /// <summary>
        /// Resets scale and grey state before returning the image, so the next user of the pooled
        /// object starts clean.
        /// </summary>
        void RemoveImg()
        {
            if (img != null)
            {
                if (isLoad)
                {
                    img.SetNativeScale();
                    Func.SetGrey(img.gameObject,false,true,true);
                    ObjectPoolManager.Unspawn(img.gameObject);
                }
                img = null;
                isLoad = false;
            }
        }
        public void GetEventData(object obj)
        {
            // The payload must be a bool; any other type throws on this cast, and DispatchEvent
            // swallows the exception.
            bool isVisible = (bool)obj;
            UpdateUI();
            SetRed(isVisible);
           
        }
        /// <summary>
        /// Unregisters from the old name before registering under the new one, so a controller
        /// listens to one name at a time.
        /// </summary>
        public void SetNodeName(string name)
        {
            RedNodeEventManager.RemoveEventList(nodeName, this);
            nodeName = name;
            AddEvent();
        }

        public void AddEvent()
        {
            if (nodeName != "")
            {
                RedNodeEventManager.AddEventListener(nodeName, this);
            }
        }



        /// <summary>
        /// Changes the local switch, then by default refreshes the path named by nodeName through
        /// DataPort.redV2.UpdateAllNode.
        /// </summary>
        public void UpdateNew(bool value,bool NeedUpdate = true)
        {
            _curOpen = value;
            if (NeedUpdate)
            {
                DataPort.redV2.UpdateAllNode(nodeName);
            }
        }
    }
}
