/*
 * Builds character model prefabs and controls them at runtime. Static factory methods wait for
 * AppLoad to load the asset bundles, instantiate a prefab from "town/personwalk" or "town/person",
 * configure it, and pass the resulting PersonModel (or null) to a callback. Configuration covers
 * UI versus scene use, dress urls, the title, and an optional ride. Attaching a ride moves roleObj
 * under the ride's roleObj, hides the shadow and sets agent speed to 10; ChangeRideModel undoes
 * this. Instances built by the string-id factories are recorded in a static queue that
 * DeleteRemotes destroys. Each frame, Update turns scene models to face away from the camera and
 * polls the animator so it can raise AnimationComplete.
 */
using DORVILIO.Walk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Component on the character prefab; the factories below find it with GetComponent on the
/// instantiated prefab and fill its private fields directly.
/// </summary>
public class PersonModel : MonoBehaviour
{
    /// <summary>
    /// RUN and C1 hold the same string, as do C0 and IDLE; SetAction and setCurAction compare
    /// against the literal "Idle", which matches both.
    /// </summary>
    public const string RUN = "Run";
    public const string C0 = "Idle";
    public const string C1 = "Run";
    public const string C2 = "Attack1";
    public const string C3 = "Attack2";
    public const string C4 = "KnockDown2";

    public const string IDLE = "Idle";
    public const string WIN = "Win";

    [SerializeField] private Animator animator;
    [SerializeField] private BodyPart bodyPart;
    [SerializeField] private PersonChangeDress personChangeDress;
    [SerializeField] private GameObject shadow;
    /// <summary>
    /// Holds the visible character; mounting moves it under the ride's roleObj, and dismounting
    /// moves it back with localPosition set to rolePos.
    /// </summary>
    [SerializeField] private GameObject roleObj;
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private SpineChangeDress spineChangeDress;
    /// <summary>
    /// Head-top panel (name and title); after setup and each ride change it is moved to the world
    /// position of topProC.
    /// </summary>
    [SerializeField] private GameObject topPro;
    [SerializeField] private Text nameTxt;
    [SerializeField] private Image title;
    [SerializeField] private GameObject topProC;
    /// <summary>
    /// Its right padding is 56 while a title picture is shown and 0 once the title is cleared.
    /// </summary>
    [SerializeField] private HorizontalLayoutGroup topProCH;
    [SerializeField] private GameObject autoMovePos;
    /// <summary>
    /// Auto-move marker instantiated only for role pets by the User_pet walk factory, parented
    /// under topPro at autoMovePos's position and scale.
    /// </summary>
    GameObject autoMove;
    User_pet userPet;
    Base_pet basePet;
    RidingAPetModel personRiding;
    /// <summary>
    /// Set only by the User_pet-based factories; the string-id factories leave it empty.
    /// </summary>
    private string loadId = string.Empty;
    private Vector3 roleRidingPos = new Vector3(0, -0.29f, 0);
    /// <summary>
    /// Local position that roleObj gets back when a ride is removed.
    /// </summary>
    private Vector3 rolePos = new Vector3(0, 0, 0);
    /// <summary>
    /// True for UI previews; when false, Update turns the model toward the camera view and
    /// SetAction may hide autoMove.
    /// </summary>
    private bool isUI = true;
    /// <summary>
    /// Agent speed restored on dismount; every mount path sets the speed to 10 instead.
    /// </summary>
    private float initSpeed = 6.5f;
    /// <summary>
    /// Last action applied; SetAction skips a repeat unless forced. Starts empty, so the first
    /// SetAction(IDLE) after creation always plays.
    /// </summary>
    private string curAction = string.Empty;

    GameObject titleEff;
    /// <summary>
    /// titleUrl and titleEffUrl cache the last applied title picture and effect, so SetPersonTtile
    /// reloads only what changed.
    /// </summary>
    string titleUrl = string.Empty;
    string titleEffUrl = string.Empty;
    [HideInInspector]
    public bool isUpRide;
    GameObject audioObj;
    /// <summary>
    /// Static and shared by all instances: the string-id factories enqueue each prefab and ride
    /// they create, and DeleteRemotes drains it.
    /// </summary>
    static Queue<GameObject> remotes = new Queue<GameObject>();
    public User_pet UserPet
    { 
        get { return userPet; }
        private set { userPet = value; }
    }
    /// <summary>
    /// Async walk-model factory for a User_pet. The load id is urlSwf for role pets; other pets
    /// append "_" and the phase UI value, e.g. urlSwf "X" with phase "2" gives "X_2". After the
    /// bundles load, the callback receives the configured model, or null if the prefab is missing.
    /// </summary>
    public static void CreatePersonModelWalk(User_pet _userPet, Transform _layer, bool _isUI = true, Action<PersonModel> _onComplete = null, bool _isShowRide = false)
    {
        var _loadId = _userPet.IsRole() ? _userPet.BasePet.urlSwf : _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
        List<string> list = new List<string>();
        list.Add("town/personwalk");
        list.Add("audio/role");
        // Role pets need "town/ui" because the fx_Auto marker below is taken from that bundle.
        if (_userPet.IsRole())
        {
            list.Add("town/ui");
        }
        AppLoad.LoadAsset(list.ToArray(), _loadId, delegate ()
        {
            PersonModel personModel = null;
            GameObject p = LoadManager.GetBundleAsset<GameObject>("town/personwalk", _loadId);
            if (p != null)
            {
                GameObject prefab = GameObject.Instantiate(p);
                ObjectPoolManager.cachePrefab("town/personwalk", p);
                personModel = prefab.GetComponent<PersonModel>();
                personModel.isUI = _isUI;
                personModel.userPet = _userPet;
                // A UI preview of a role pet gets its navigation components removed, is placed at
                // the layer's position and has its shadow hidden.
                if (_isUI && _userPet.IsRole())
                {
                    GameObject.Destroy(prefab.GetComponent<NavMeshAgent>());
                    GameObject.Destroy(prefab.GetComponent<NavMove>());
                    personModel.gameObject.transform.position = _layer.position;
                    personModel.SetShadow(false);
                }
                if (_isUI && personModel.topPro != null)
                {
                    personModel.topPro.SetActive(false);
                }
                if (_userPet.IsRole())
                {
                    if (personModel.spineChangeDress != null)
                    {
                        // The equip url must be set before SetBodyDress so the spine dress logic
                        // has the base url to build on.
                        personModel.spineChangeDress.InitEquipUrl = _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
                        personModel.SetBodyDress();
                    }
                    if (personModel.autoMove == null)
                    {
                        GameObject autoMovePrefab = LoadManager.GetBundleAsset<GameObject>("town/ui", "fx_Auto");
                        personModel.autoMove = GameObject.Instantiate(autoMovePrefab);
                        personModel.autoMove.transform.SetParent(personModel.topPro.transform, false);
                        personModel.autoMove.transform.position = personModel.autoMovePos.transform.position;
                        personModel.autoMove.transform.localScale = personModel.autoMovePos.transform.localScale;
                    }
                }
                if (_isShowRide && _userPet.UserRide != null)
                {
                    // The ride arrives in a later callback, possibly after _onComplete has already
                    // run, so the mount steps run on the finished model.
                    RidingAPetModel.CreateRidingAPet(_userPet.UserRide.BaseRide.urlSwf, _layer, delegate (RidingAPetModel rd)
                    {
                        ObjectPoolManager.cachePrefab("town/ui", rd.gameObject);
                        personModel.personRiding = rd;
                        personModel.SetShadow(false);
                        // The ride is parented under the person first and then roleObj under the
                        // ride's roleObj, so the character follows the ride's motion and
                        // animation.
                        personModel.personRiding.transform.SetParent(personModel.transform, false);
                        personModel.roleObj.transform.SetParent(personModel.personRiding.roleObj.transform, false);
                        personModel.personRiding.SetAction(PersonModel.IDLE);
                        personModel.isUpRide = true;
                        if (personModel.agent!= null)
                        {
                            personModel.agent.speed = 10;
                             personModel.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                        }
                        if (personModel.roleObj != null)
                        {
                            personModel.topPro.transform.position = personModel.topProC.transform.position;
                        }
                    } ) ;
                }
                // SetParent with worldPositionStays false keeps the prefab's local values relative
                // to _layer, which replaces the position set above for UI role previews.
                personModel.transform.SetParent(_layer, false);
                personModel.SetAction(PersonModel.IDLE,false);
                // The default id "0" takes the clearing branch, hiding any title picture and
                // zeroing the layout padding.
                personModel.SetPersonTtile();
                personModel.loadId = _loadId;
                personModel.basePet = personModel.userPet.BasePet;
                if (personModel.roleObj != null)
                {
                    personModel.topPro.transform.position = personModel.topProC.transform.position;
                }
                personModel.agent.enabled = true;
                if (_onComplete != null)
                {
                    _onComplete(personModel);
                }
            }
            else
            {
                // A missing prefab still completes the request, with a null model.
                if (_onComplete != null)
                {
                    _onComplete(personModel);
                }
            }
        });
    }

    /// <summary>
    /// Moves the head-top panel to the anchor topProC's current world position, as the factories
    /// and ride changes do.
    /// </summary>
    private void DelayTopProPos()
    {
        topPro.transform.position = topProC.transform.position;
    }

    /// <summary>
    /// Walk factory for remote players given as strings. The first entry of _loadIds.ToArray('_',
    /// ...) is the bundle id and the key for the Base_pet lookup; a ride id of "0" means no ride.
    /// If ToArray gives no entries, it returns without ever calling _onComplete.
    /// </summary>
    public static void CreatePersonModelWalk(string _loadIds, string _loadRideId, bool _isUI, Transform _layer, Action<PersonModel> _onComplete)
    {
        if (_loadRideId.Equals("0"))
        {
            _loadRideId = string.Empty;
        }
        PersonModel personModel = null;
        List<string> list = new List<string>();
        string[] loadIdStr = _loadIds.ToArray('_', true, true);
        if (loadIdStr.Length < 1)
        {
            return;
        }
        string _loadId = loadIdStr[0];
        list.Add("town/personwalk");
        Base_pet basePet = DataPort.pet.SelectFirstBase(loadIdStr[0]);
        list.Add("audio/role");
        AppLoad.LoadAsset(list.ToArray(), _loadId, delegate ()
        {
            GameObject p = LoadManager.GetBundleAsset<GameObject>("town/personwalk", _loadId);
            if (p != null)
            {
                try
                {
                    GameObject prefab = GameObject.Instantiate(p);
                    // Recorded in the static queue so DeleteRemotes can destroy it later.
                    remotes.Enqueue(prefab);
                    ObjectPoolManager.cachePrefab("town/personwalk", p);
                    personModel = prefab.GetComponent<PersonModel>();
                      if (_loadRideId != string.Empty)
                      {
                        RidingAPetModel.CreateRidingAPet(_loadRideId, _layer, delegate (RidingAPetModel rd)
                        {
                          ObjectPoolManager.cachePrefab("town/ui", rd.gameObject);
                          remotes.Enqueue(rd.gameObject);
                          // The ride callback may run after this model is gone; only then does the
                          // ride go unused.
                          if (personModel != null)
                            {
                                personModel.personRiding = rd;
                                personModel.SetShadow(false);
                              personModel.personRiding.transform.SetParent(personModel.transform, false);
                              personModel.roleObj.transform.SetParent(personModel.personRiding.roleObj.transform, false);
                                personModel.personRiding.SetAction(PersonModel.IDLE);
                                personModel.isUpRide = true;
                                if (personModel.agent != null)
                                {
                                    personModel.agent.speed = 10;
                                     personModel.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                                }
                            }
                            else if (rd != null)
                            {
                                GameObject.Destroy(rd);
                            }
                        });
                    }
                    if (_isUI && personModel.topPro != null)
                    {
                        personModel.topPro.SetActive(false);
                    }
                    personModel.isUI = _isUI;
                    personModel.transform.SetParent(_layer, false);
                    personModel.SetAction(PersonModel.IDLE, false);
                    personModel.SetPersonTtile();
                    personModel.basePet = basePet;
                    // With more than one id entry, the whole string becomes the equip url for the
                    // spine dress component.
                    if (loadIdStr.Length > 1)
                    {
                            personModel.spineChangeDress.InitEquipUrl = _loadIds;
                    }
                    if (personModel.topPro != null)
                    {
                        personModel.topPro.transform.position = personModel.topProC.transform.position;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("CreatePersonModel ERROR:" + e.Message);
                }
                
                // These run after the try/catch, so they rely on GetComponent having produced a
                // model.
                personModel.agent.enabled = true;
                _onComplete(personModel);
            }
            else
            {
                _onComplete(personModel);
            }
        });
    }
    public PersonModel()
    {

    }
    /// <summary>
    /// Async factory for the full "town/person" model; once the bundles load it delegates to
    /// CreatePersonModelDirect with _rolePreb true.
    /// </summary>
    public static void CreatePersonModel(User_pet _userPet, Transform _layer, bool _isUI = true, Action<PersonModel> _onComplete = null, bool _isShowRide = false)
    {
        var _loadId = _userPet.IsRole() ? _userPet.BasePet.urlSwf : _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
        List<string> list = new List<string>();
        list.Add("town/person");
        list.Add("audio/role");
        AppLoad.LoadAsset(list.ToArray(), _loadId, delegate ()
        {
            CreatePersonModelDirect(_userPet, _layer, _isUI, _onComplete, _isShowRide, true);
        });
    }


    /// <summary>
    /// 同步创建
    /// </summary>
    /// <param name="_userPet"></param>
    /// <param name="_layer"></param>
    /// <param name="_isUI"></param>
    /// <param name="_onComplete"></param>
    /// <param name="_isShowRide"></param>
    public static void CreatePersonModelDirect(User_pet _userPet, Transform _layer, bool _isUI = true, Action<PersonModel> _onComplete = null, bool _isShowRide = false, bool _rolePreb = false)
    {
        PersonModel personModel = null;
        var _loadId = _userPet.IsRole() ? _userPet.BasePet.urlSwf : _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
        GameObject p = LoadManager.GetBundleAsset<GameObject>("town/person", _loadId);
        if (p != null)
        {
            GameObject prefab = GameObject.Instantiate(p);
            if (_rolePreb)
                RolePreb.AddPet(_userPet);
            
            ObjectPoolManager.cachePrefab("town/person", p);
            personModel = prefab.GetComponent<PersonModel>();
            personModel.isUI = _isUI;
            personModel.userPet = _userPet;
            if (_isUI && _userPet.IsRole())
            {
               GameObject.Destroy(prefab.GetComponent<NavMeshAgent>());
               GameObject.Destroy(prefab.GetComponent<NavMove>());
                personModel.gameObject.transform.position = _layer.position;
                personModel.SetShadow(false);
            }
            if (_isUI && personModel.topPro != null)
            {
                personModel.topPro.SetActive(false);
            }
            if (_userPet.IsRole())
            {
                // Role pets with phase above 1 put the equip url on bodyPart if it exists;
                // otherwise the url goes to spineChangeDress. SetBodyDress then applies the user's
                // dresses either way.
                if (_userPet.BGrow.phase > 1 && personModel.bodyPart != null)
                {
                    personModel.bodyPart.initEquipUrl = _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
                }
                else if (personModel.spineChangeDress != null)
                {
                    personModel.spineChangeDress.InitEquipUrl = _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
                }
                personModel.SetBodyDress();
            }
            else if (personModel.personChangeDress != null && _userPet.IsEquipedEquipPet())
            {
                personModel.personChangeDress.ChangeSkin();
            }
            if (_isShowRide && _userPet.UserRide != null)
            {
                RidingAPetModel.CreateRidingAPet(_userPet.UserRide.BaseRide.urlSwf, _layer, delegate (RidingAPetModel rd)
                {
                    ObjectPoolManager.cachePrefab("town/ui", rd.gameObject);
                    personModel.personRiding = rd;
                    personModel.SetShadow(false);
                    personModel.personRiding.transform.SetParent(personModel.transform, false);
                    personModel.roleObj.transform.SetParent(personModel.personRiding.roleObj.transform, false);
                    personModel.personRiding.SetAction(PersonModel.IDLE);
                    personModel.isUpRide = true;
                    if (personModel.agent != null)
                    {
                        personModel.agent.speed = 10;
                        personModel.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                    }
                });
            }
            // Parenting, idle pose, title and cached ids follow the same order as the walk
            // factory, so both kinds of model end up in the same state.
            personModel.transform.SetParent(_layer, false);
            personModel.SetAction(PersonModel.IDLE,false);
            personModel.SetPersonTtile();
            personModel.loadId = _loadId;
            personModel.basePet = personModel.userPet.BasePet;
            if (personModel.topPro != null)
            {
                personModel.topPro.transform.position = personModel.topProC.transform.position;
            }

            if (_onComplete != null)
            {
                _onComplete(personModel);
            }
        }
        else
        {
            if (_onComplete != null)
            {
                _onComplete(personModel);
            }
        }
    }
    
    /// <summary>
    /// Swaps the ride. It first dismounts any current ride, then mounts the new one if _loadId is
    /// neither empty nor "0". _onComplete runs only after a mount, so a dismount-only call never
    /// invokes it.
    /// </summary>
    public void ChangeRideModel(string _loadId = "", Action _onComplete = null)
    {
        if (_loadId.Equals("0"))
        {
            _loadId = string.Empty;
        }
        if (personRiding != null)
        {
            // roleObj is moved back to this transform before the ride is destroyed, because
            // Destroy would also remove it while it is a child of the ride.
            roleObj.transform.SetParent(transform,false);
            roleObj.transform.localPosition = rolePos;
            SetShadow(true);
            GameObject.Destroy(personRiding.gameObject);
            personRiding = null;
            isUpRide = false;
            topPro.transform.position = topProC.transform.position;
            if (agent != null)
            {
                agent.speed = initSpeed;
                agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
        }
        if (_loadId != string.Empty)
        {
            // The new ride loads asynchronously; it is parented under this transform, and then
            // roleObj is parented under the ride's roleObj, as in the factories.
            RidingAPetModel.CreateRidingAPet(_loadId, transform ,delegate (RidingAPetModel rd)
            {
                personRiding = rd;
                if (this.transform == null && rd != null)
                {
                    GameObject.Destroy(rd);
                    return;
                }
                personRiding.transform.SetParent(this.transform, false);
                roleObj.transform.SetParent(personRiding.roleObj.transform, false);
                SetShadow(false);
                isUpRide = true;
                if (_onComplete != null)
                {
                    _onComplete();
                }
                topPro.transform.position = topProC.transform.position;
                if (agent != null)
                {
                    agent.speed = 10;
                    agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                }
            });
        }
    }
    /// <summary>
    /// Applies a comma-separated dress string to spine parts 1 to 4 in order. Missing entries
    /// become empty, and entries past the fourth are ignored: "a,b" gives {1:"a", 2:"b", 3:"",
    /// 4:""}. A null, empty or "0" string clears all four parts, but only when spineChangeDress
    /// exists.
    /// </summary>
    public void ChangeDressModel( string dress)
    {
        if (dress == null || dress.Equals("0") || dress == string.Empty)
        {
            if (spineChangeDress != null)
            {
                Dictionary<int, string> dressDic = new Dictionary<int, string> { { 1, string.Empty}, { 2, string.Empty }, { 3, string.Empty }, { 4, string.Empty } };
                spineChangeDress.changeDress(dressDic);
            }
        }
        else
        {
            string[] dressParam = dress.Split(',');
            Dictionary<int, string> dressDic = new Dictionary<int, string>();
            if (dressParam.Length < 1 || dressParam[0] == null)
            {
                dressDic[1] = string.Empty;
            }
            else
            {
                dressDic[1] = dressParam[0];
            }
            if (dressParam.Length < 2 || dressParam[1] == null)
            {
                dressDic[2] = string.Empty;
            }
            else
            {
                dressDic[2] = dressParam[1];
            }
            if (dressParam.Length < 3|| dressParam[2] == null)
            {
                dressDic[3] = string.Empty;
            }
            else
            {
                dressDic[3] = dressParam[2];
            }
            if (dressParam.Length < 4 || dressParam[3] == null)
            {
                dressDic[4] = string.Empty;
            }
            else
            {
                dressDic[4] = dressParam[3];
            }
            // This branch calls spineChangeDress without a check, so it expects that component to
            // be assigned.
            spineChangeDress.changeDress(dressDic);
        }
    }
    /// <summary>
    /// Factory for remote "town/person" models. With isToArray false, the whole _loadIds string is
    /// the bundle id, while the Base_pet lookup still uses the first entry. A ride id other than
    /// "0" or empty adds "town/ui" to the load list, so the ride is instantiated synchronously
    /// inside the same callback.
    /// </summary>
    public static void CreatePersonModel(string _loadIds,string _loadRideId,bool _isUI,Transform _layer,Action<PersonModel> _onComplete,bool isToArray = true)
    {
        if (_loadRideId.Equals("0"))
        {
            _loadRideId = string.Empty;
        }
        PersonModel personModel = null;
        List<string> list = new List<string>();
        string[] loadIdStr = _loadIds.ToArray('_', true, true);
        if (loadIdStr.Length < 1)
        {
            return;
        }
        string _loadId = isToArray ? loadIdStr[0] : _loadIds;
        list.Add("town/person");
        Base_pet basePet = DataPort.pet.SelectFirstBase(loadIdStr[0]);
        list.Add("audio/role");
        if (_loadRideId != string.Empty)
        {
            list.Add("town/ui");
        }
        AppLoad.LoadAsset(list.ToArray(), _loadId, delegate ()
        {
            GameObject p = LoadManager.GetBundleAsset<GameObject>("town/person", _loadId);
            if (p != null)
            {
                try
                {
                    GameObject prefab = GameObject.Instantiate(p);
                    remotes.Enqueue(prefab);
                    ObjectPoolManager.cachePrefab("town/person", p);
                    personModel = prefab.GetComponent<PersonModel>();
                    if (_loadRideId != string.Empty)
                    {
                        // Both ride and person are queued in remotes; the ride's RidingAPetModel
                        // replaces personRiding, then mounts as in the other factories.
                        GameObject riding = LoadManager.GetBundleAsset<GameObject>("town/ui", _loadRideId);
                        GameObject rd = GameObject.Instantiate(riding);
                        ObjectPoolManager.cachePrefab("town/ui", riding);
                        remotes.Enqueue(rd);
                        personModel.personRiding = rd.GetComponent<RidingAPetModel>();
                        personModel.SetShadow(false);
                        personModel.personRiding.transform.SetParent(personModel.transform, false);
                        personModel.roleObj.transform.SetParent(personModel.personRiding.roleObj.transform, false);
                        personModel.personRiding.SetAction(PersonModel.IDLE);
                        personModel.isUpRide = true;
                        if (personModel.agent != null)
                        {
                            personModel.agent.speed = 10;
                             personModel.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                        }
                    }
                    if (_isUI && personModel.topPro != null)
                    {
                        personModel.topPro.SetActive(false);
                    }
                    personModel.isUI = _isUI;
                    personModel.transform.SetParent(_layer, false);
                    personModel.SetAction(PersonModel.IDLE, false);
                    personModel.SetPersonTtile();
                    personModel.basePet = basePet;
                    // Unlike CreatePersonModelDirect, bodyPart is preferred here whenever it
                    // exists, with no phase check.
                    if (loadIdStr.Length > 1)
                    {
                        if (personModel.bodyPart != null)
                        {
                            personModel.bodyPart.initEquipUrl = _loadIds;
                        }
                        else if (personModel.spineChangeDress != null)
                        {
                            personModel.spineChangeDress.InitEquipUrl = _loadIds;
                        }
                    }
                    if (personModel.topPro != null)
                    {
                        personModel.topPro.transform.position = personModel.topProC.transform.position;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("CreatePersonModel ERROR:" + e.Message);
                }
                // Runs even if the try block threw, so the callback may receive a half-configured
                // model or null.
                _onComplete(personModel);
            }
            else
            {
                _onComplete(personModel);
            }
        });
    }
    /// <summary>
    /// Destroys every object the string-id factories queued. Entries already destroyed compare
    /// equal to null under Unity and are skipped, and the queue ends up empty.
    /// </summary>
    public static void DeleteRemotes()
    {
        while (remotes.Count > 0)
        {
            GameObject temp = remotes.Dequeue();
            if (temp != null)
            {
                GameObject.Destroy(temp);
            }
        }
    }
    /// <summary>
    /// Plays an animation state on the ride if mounted, otherwise on layer 0 of this animator from
    /// time 0. Pass isAction true to restart the state currently playing. Animator.Update(0)
    /// applies the first frame of the pose immediately instead of waiting for the next frame.
    /// </summary>
    public void SetAction(string _action = "Idle",bool isAction = false)
    {
        if (!isAction && curAction == _action)
            return;
        if (personRiding != null)
        {            
            personRiding.SetAction(_action);
        }else
        {
            animator.Play(_action,0,0);
            animator.Update(0);
        }
        // curAction is recorded before the early returns below, so the skip check in later calls
        // stays correct.
        curAction = _action;
        if (autoMove != null && !isUI)
        {
            if (userPet == null)
                return;

            if (!userPet.IsRole())
                return;

            // For scene role pets, returning to Idle hides the auto-move marker.
            if (_action == "Idle")
            {
                SetShowAutoMove(false);
            }
        }
    }
    /// <summary>
    /// Records an action without playing it, so a later SetAction with the same name is skipped;
    /// Idle also hides the marker, whether or not this is a UI model.
    /// </summary>
    public void setCurAction( string _action)
    {
        curAction = _action;
        if (_action == "Idle")
        {
            SetShowAutoMove(false);
        }
    }

    /// <summary>
    /// No-op when there is no marker or its activeInHierarchy already equals the request. When
    /// topPro is hidden, activeInHierarchy is false, so a show request still calls SetActive(true).
    /// </summary>
    public void SetShowAutoMove( bool _type = false)
    {
        if (autoMove == null)
        {
            return;
        }
        if (autoMove.activeInHierarchy == _type)
        {
            return;
        }
        autoMove.SetActive(_type);
    }

    public Vector3 GetTopProPosition()
    {
        return topPro.transform.position;
    }

    /// <summary>
    /// Gives the panel's x scale the model's x scale: model x -1 with panel x 2 gives -2, so the
    /// panel flips with the model. Model x 0.5 gives 1, so the panel's size changes as well.
    /// </summary>
    public void SetTopProDir()
    {
        if (topPro != null)
        {
            var scale = topPro.transform.localScale;
            scale.x = Math.Abs(scale.x) * this.transform.localScale.x;
            topPro.transform.localScale = scale;
        }
    }
    public void SetTopProShowHide (bool _type)
    {
        if (topPro != null)
        {
            topPro.SetActive(_type);
        }
    }

    public void PlayPetWinSound()
    {
        // The clip name is basePet.id followed by "win", so basePet must have been set, which
        // every factory does.
        AudioClip c = LoadManager.GetBundleAsset<AudioClip>("audio/role", basePet.id + "win");
        if (c != null)
        {
        }

    }
    /// <summary>
    /// Also called from OnDestroy; clearing the reference makes repeated calls harmless.
    /// </summary>
    public void StopPetWinSound()
    {
        if (audioObj != null)
        {
            GameObject.Destroy(audioObj);
            audioObj = null;
        }
    }
    public void SetShadow(bool _shadow)
    {
        if (shadow != null)
        {
            shadow.SetActive(_shadow);
        }
    }
    /// <summary>
    /// Shows the head-top panel and sets the name; models with a userPet get the name wrapped in a
    /// rich-text color tag, others show it as plain text.
    /// </summary>
    public void SetPersonTopProperty(string _name = "") 
    {
        topPro.SetActive(true);
        if (nameTxt != null)
        {
            nameTxt.text = _name;
            if (userPet != null)
            {
                nameTxt.text = "<color=#77ffd7>" + _name + "</color>";
            }
        }
       
    }

    /// <summary>
    /// Shows or clears the title under the name. An empty or "0" id clears the picture, padding and
    /// effect. Any other id must parse as an int for the lookup. The picture and effect are each
    /// reloaded only when they differ from the cached url.
    /// </summary>
    public void SetPersonTtile(string titleId = "0")
    {
        if (!titleId.Equals(string.Empty) && !titleId.Equals("0"))
        {
            Base_title baseTitle = DataPort.title.GetBaseTitle.Find(p => p.id == int.Parse(titleId));
            if (baseTitle != null && baseTitle.urlPic != titleUrl)
            {
                titleUrl = baseTitle.urlPic;
                // titleUrl is cached before this return, so a "0" picture is not retried; the
                // return also skips the effect step below for this call.
                if (titleUrl.Equals("0"))
                {
                    return;
                }
                topProCH.padding.right = 56;
                title.gameObject.SetActive(true);
                title.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", titleUrl);
            }
            if (baseTitle != null && baseTitle.eff != titleEffUrl)
            {
                titleEffUrl = baseTitle.eff;
                if (titleEff != null)
                {
                    GameObject.Destroy(titleEff);
                    titleEff = null;
                }
                if (baseTitle.eff == "0")
                {
                    return;
                }
                // The effect loads asynchronously and is parented under the title image at 25
                // times its scale.
                AppLoad.LoadAsset("town/ui", titleEffUrl, delegate ()
                {
                    GameObject titleRes = LoadManager.GetBundleAsset<GameObject>("town/ui", titleEffUrl);
                    if (titleRes != null)
                    {
                        titleEff = GameObject.Instantiate(titleRes);
                        titleEff.transform.SetParent(title.transform, false);
                        titleEff.transform.localScale = Vector3.one * 25;
                    }
                });
            }
        }
        else
        {
            if (title != null)
            {
                title.gameObject.SetActive(false);
            }
            if (topProCH != null)
            {
                topProCH.padding.right = 0;
            }
            titleUrl = string.Empty;
            if (titleEff != null)
            {
                GameObject.Destroy(titleEff);
                titleEff = null;
                titleEffUrl = string.Empty;
            }
        }

    }

    /// <summary>
    /// 设置身体的衣服
    /// </summary>
    /// <param name="_listDress"></param>
    public void SetBodyDress(string _listDress = null)
    {
        Dictionary<int, string> dress = new Dictionary<int, string>();
        dress[1] = string.Empty;
        dress[2] = string.Empty;
        dress[3] = string.Empty;
        dress[4] = string.Empty;
        if (_listDress == null)
        {
            if (userPet != null && userPet.UserDresses != null)
            {
                int len = userPet.UserDresses.Count;
                for (int i = 0; i < len; i++)
                {
                    dress[userPet.UserDresses[i].BaseDress.part] = userPet.UserDresses[i].BaseDress.urlSwf;
                }
                // The spine component takes precedence whenever it exists; bodyPart is called with
                // false here, while SetShowDress passes true.
                if (spineChangeDress == null)
                {
                    bodyPart.changeDress(dress, false);
                }
                else
                {
                    spineChangeDress.changeDress(dress);
                }
            }
        }
        else
        {
            string[] list = _listDress.ToArray(',', true, true);
            int len = list.Length;
            for(int i = 0;i < len;i++)
            {
                Base_dress dress_ = DataPort.dress.ListBaseDress.Find(p => p.id == int.Parse(list[i]));
                dress[dress_.part] = dress_.urlSwf;
            }
            if (spineChangeDress == null)
            {
                 bodyPart.changeDress(dress, false);
            }
            else
            {
                spineChangeDress.changeDress(dress);
            }
        }
       

    }
    /// <summary>
    /// Sends four empty parts, so the model is shown without dress.
    /// </summary>
    public void SetBodyDressUI()
    {
        Dictionary<int, string> dress = new Dictionary<int, string>();
        dress[1] = string.Empty;
        dress[2] = string.Empty;
        dress[3] = string.Empty;
        dress[4] = string.Empty;
        if (spineChangeDress == null)
        {
             bodyPart.changeDress(dress, false);
        }
        else
        {
            spineChangeDress.changeDress(dress);
        }
    }

    /// <summary>
    /// 需要穿的衣饰
    /// </summary>
    /// <param name="baseDress"></param>
    public void SetShowDress(Base_dress baseDress)
    {
        if (baseDress == null)
        {
            if (spineChangeDress == null)
            {
                bodyPart.revertDressAll();
            }
            else
            {
                spineChangeDress.revertDressAll();
            }
        }
        else
        {
            Dictionary<int, string> dress = new Dictionary<int, string>();
            dress[1] = string.Empty;
            dress[2] = string.Empty;
            dress[3] = string.Empty;
            dress[4] = string.Empty;
            dress[baseDress.part] = baseDress.urlSwf;
            if (spineChangeDress == null)
            {
                bodyPart.changeDress(dress, true);
            }
            else
            {
                spineChangeDress.changeDress(dress);
            }
        }

    }
    /// <summary>
    /// 卸下身上的穿戴
    /// </summary>
    /// <param name="_part"></param>
    public void SetShowDress(int _part)
    {
        if (spineChangeDress == null)
        {
            bodyPart.revertDressOne((_part));
        }
        else
        {
            spineChangeDress.RevertDressOne(_part);
        }
       
    }
    /// <summary>
    /// The equip url getter and setter below use spineChangeDress only, so they need that component
    /// even on models that use bodyPart.
    /// </summary>
    public string GetBodyPartEquipUrl()
    {
        return spineChangeDress.InitEquipUrl;
    }
    public void SetBodyPartEquipUrl(string _url)
    {
        spineChangeDress.InitEquipUrl = _url;
    }
    /// <summary>
    /// Maps a role url to its id 1 to 9; any other string, including "Wolf1" and "Dragon1", returns
    /// 1. So getRoleUrl(1001) gives "Wolf1", and getRoleId turns that back into 1.
    /// </summary>
    public static int getRoleId(string _role)
    {
        int roleId = 1;
        switch (_role)
        {
            case "Leon_1":
                roleId = 1;
                break;
            case "Leon_2":
                roleId = 2;
                break;
            case "Leon_3":
                roleId = 3;
                break;
            case "Elsa_1":
                roleId = 4;
                break;
            case "Elsa_2":
                roleId = 5;
                break;
            case "Elsa_3":
                roleId = 6;
                break;
            case "Nina_1":
                roleId = 7;
                break;
            case "Nina_2":
                roleId = 8;
                break;
            case "Nina_3":
                roleId = 9;
                break;
        }
        return roleId;
    }
    /// <summary>
    /// Disabling and re-enabling the agent clears its current path and places it on the NavMesh
    /// again at its current position.
    /// </summary>
    public void SetAgent()
    {
        agent.enabled = false;
        agent.enabled = true;
    }
    /// <summary>
    /// Inverse of getRoleId for ids 1 to 9, plus 1001 and 1002; any other id returns an empty
    /// string.
    /// </summary>
    public static string getRoleUrl(int _roleId)
    {
        string roleUrl = string.Empty;
        switch (_roleId)
        {
            case 1:
                roleUrl = "Leon_1";
                break;
            case 2:
                roleUrl = "Leon_2";
                break;
            case 3:
                roleUrl = "Leon_3";
                break;
            case 4:
                roleUrl = "Elsa_1";
                break;
            case 5:
                roleUrl = "Elsa_2";
                break;
            case 6:
                roleUrl = "Elsa_3";
                break;
            case 7:
                roleUrl = "Nina_1";
                break;
            case 8:
                roleUrl = "Nina_2";
                break;
            case 9:
                roleUrl = "Nina_3";
                break;
            case 1001:
                roleUrl = "Wolf1";
                break;
            case 1002:
                roleUrl = "Dragon1";
                break;
        }
        return roleUrl;
    }

    /// <summary>
    /// Ids 1 to 3, 4 to 6 and 7 to 9 each share one picture name; 1001 and 1002 match getRoleUrl;
    /// any other id gives an empty string.
    /// </summary>
    public static string getRolePic(int _roleId)
    {
        string roleUrl = string.Empty;
        switch (_roleId)
        {
            case 1:
                roleUrl = "Leon";
                break;
            case 2:
                roleUrl = "Leon";
                break;
            case 3:
                roleUrl = "Leon";
                break;
            case 4:
                roleUrl = "Elsa";
                break;
            case 5:
                roleUrl = "Elsa";
                break;
            case 6:
                roleUrl = "Elsa";
                break;
            case 7:
                roleUrl = "Nina";
                break;
            case 8:
                roleUrl = "Nina";
                break;
            case 9:
                roleUrl = "Nina";
                break;
            case 1001:
                roleUrl = "Wolf1";
                break;
            case 1002:
                roleUrl = "Dragon1";
                break;
        }
        return roleUrl;
    }

    public void ChangeHeroDress()
    {
        if(personChangeDress != null)
        {
            personChangeDress.ChangeSkin();
        }
    }

    public void RevertHeroDress()
    {
        if (personChangeDress != null)
        {
            personChangeDress.RevertSkin();
        }
    }
    /// <summary>
    /// Called every frame while layer 0's normalized time is at or above 0.9, not once per clip.
    /// Looping states exceed 1.0 and keep firing, so handlers must guard against repeats.
    /// </summary>
    public Action<PersonModel, Animator> AnimationComplete { get; set; }
    public RidingAPetModel PersonRiding
    {
        get { return personRiding; }
    }

    /// <summary>
    /// Scene models get rotation LookRotation(position minus camera position), so their forward
    /// axis points away from the camera and they face the view.
    /// </summary>
    void Update()
    {

        if (!isUI)
        {
            if (transform != null && ControllerScene.instance != null && ControllerScene.instance.camera != null)
            {
                transform.rotation = Quaternion.LookRotation((transform.position - ControllerScene.instance.camera.transform.position));
            }
        }
        HandlerAnimation();
    }

    /// <summary>
    /// Checks only this model's own animator, even while a mounted ride plays the animations
    /// through SetAction.
    /// </summary>
    void HandlerAnimation()
    {
        if (AnimationComplete == null)
            return;
        if (animator != null)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            {
                AnimationComplete(this, animator);
            }
        }
    }
    /// <summary>
    /// Only a moving agent is stopped, by setting its destination to its own position.
    /// </summary>
    public void SetStopMove()
    {
        if(agent.velocity.magnitude > 0)
        agent.SetDestination(agent.transform.position);
    }
    /// <summary>
    /// Destroys the attached ride and clears the references and callback, so no callback reaches
    /// this component after it is gone.
    /// </summary>
    void OnDestroy()
    {
        if (personRiding != null)
        {
            GameObject.Destroy(personRiding.gameObject);
        }
        personRiding = null;
        roleObj = null;
        AnimationComplete = null;
        StopPetWinSound();
    }
}
