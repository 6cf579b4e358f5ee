/*
 * Swaps the sprites of a layered character rig by outfit slot, and can put back the rig's starting
 * look. Awake saves the sprite on each assigned renderer before any dress is applied.
 * changeDressFight and changeDress then ask AppLoad.LoadAsset for one bundle per slot: 1 is the
 * head, 2 the body, 3 the back and 4 the weapon. The swap itself runs in the load callback, which
 * reads sprites out of that bundle. A slot with no dress falls back through revertDressOne, which
 * loads initEquipUrl when it is set and otherwise restores the saved sprites. dressDCache is
 * shared state that changeHead reads, and every completed swap or revert ends by showing only the
 * renderers that hold a sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORVILIO;
namespace DORVILIO.Walk
{
	public class BodyPart : MonoBehaviour
    {
        /// <summary>
        /// Renderers for the rig's layers, and most may be left unassigned. When body is set, Awake
        /// reads leg_left, leg_right, arm_left, arm_right, hand_left and hand_right with no null
        /// check, so those six must be assigned together with body.
        /// </summary>
        public SpriteRenderer head;
        public SpriteRenderer head2;
        public SpriteRenderer body;
        public SpriteRenderer leg_left;
        public SpriteRenderer leg_right;
        public SpriteRenderer arm_left;
        public SpriteRenderer arm_left2;
        public SpriteRenderer arm_right;
        public SpriteRenderer arm_right2;
        public SpriteRenderer hand_left;
        public SpriteRenderer hand_right;
        public SpriteRenderer cloakup;
        public SpriteRenderer cloakdown;
        public SpriteRenderer cloakLeft;
        public SpriteRenderer cloakRight;
        public SpriteRenderer cloakMiddle;
        public SpriteRenderer skirtFront;
        public SpriteRenderer skirtBehind;
        public SpriteRenderer skirtBehindR;
        public SpriteRenderer skirtBehindL;
        public SpriteRenderer wingR;
        public SpriteRenderer wingL;
        public SpriteRenderer back;
        public SpriteRenderer weaponR;
        public SpriteRenderer weaponL;
        public SpriteRenderer weaponL2;
        public SpriteRenderer weaponLDown;
        /// <summary>
        /// Sprites saved in Awake, which revertDressOne restores when initEquipUrl is empty. _wings
        /// is taken from wingR alone and is later given to both wings.
        /// </summary>
        private Sprite _head;
        private Sprite _head2;
        private Sprite _body;
        private Sprite _leg_left;
        private Sprite _leg_right;
        private Sprite _arm_left;
        private Sprite _arm_right;
        private Sprite _arm_left2;
        private Sprite _arm_right2;
        private Sprite _hand_left;
        private Sprite _hand_right;
        private Sprite _cloakup;
        private Sprite _cloakdown;
        private Sprite _cloakLeft;
        private Sprite _cloakRight;
        private Sprite _cloakMiddle;
        private Sprite _skirtFront;
        private Sprite _skirtBehind;
        private Sprite _skirtBehindR;
        private Sprite _skirtBehindL;
        private Sprite _wings;
        private Sprite _back;
        private Sprite _weaponR;
        private Sprite _weaponL;
        private Sprite _weaponL2;
        private Sprite _weaponLDown;
        /// <summary>
        /// Set from the pet's GetPhaseUI in changeDressFight, and not read anywhere in this class.
        /// </summary>
        [HideInInspector]
        public int phase;
        [HideInInspector]
        public string initEquipUrl = string.Empty;
        /// <summary>
        /// Maps a slot number to a dress bundle name, where an empty string means the slot has no
        /// dress. Keys 1 to 4 must exist, because changeDress and changeHead index them directly.
        /// </summary>
        private Dictionary<int, string> dressDCache = new Dictionary<int, string>();
        /// <summary>
        /// Every saved field that depends on the body is captured only when body is assigned. Each
        /// public method returns early without body, so a rig that has no body is never changed.
        /// </summary>
        private void Awake()
        {
            if (head != null)
            {
                this._head = this.head.sprite;
            }
            if (this.head2 != null)
            {
                this._head2 = this.head2.sprite;
            }
            if (this.body != null)
            {
                this._body = this.body.sprite;
                this._leg_left = this.leg_left.sprite;
                this._leg_right = this.leg_right.sprite;
                this._arm_left = this.arm_left.sprite;
                this._arm_right = this.arm_right.sprite;
                if (this.arm_left2 != null)
                {
                    this._arm_left2 = this.arm_left2.sprite;
                }
                if (this.arm_right2 != null)
                {
                    this._arm_right2 = this.arm_right2.sprite;
                }
                this._hand_left = this.hand_left.sprite;
                this._hand_right = this.hand_right.sprite;
                if (cloakup != null)
                {
                    this._cloakup = this.cloakup.sprite;
                }
                if (cloakdown != null)
                {
                    this._cloakdown = this.cloakdown.sprite;
                }
                if (this.cloakLeft != null)
                {
                    this._cloakLeft = this.cloakLeft.sprite;
                }
                if (this.cloakRight != null)
                {
                    this._cloakRight = this.cloakRight.sprite;
                }
                if (this.cloakMiddle != null)
                {
                    this._cloakMiddle = this.cloakMiddle.sprite;
                }
                if (this.skirtFront != null)
                {
                    this._skirtFront = this.skirtFront.sprite;
                }
                if (this.skirtBehind != null)
                {
                    this._skirtBehind = this.skirtBehind.sprite;
                }
                if (this.skirtBehindR != null)
                {
                    this._skirtBehindR = this.skirtBehindR.sprite;
                }
                if (this.skirtBehindL != null)
                {
                    this._skirtBehindL = this.skirtBehindL.sprite;
                }
                if (this.wingR != null)
                {
                    this._wings = this.wingR.sprite;
                }
                if (this.back != null)
                {
                    this._back = this.back.sprite;
                }
                if (this.weaponR != null)
                {
                    this._weaponR = this.weaponR.sprite;
                }
                if (this.weaponL != null)
                {
                    this._weaponL = this.weaponL.sprite;
                }
                if (this.weaponL2 != null)
                {
                    this._weaponL2 = this.weaponL2.sprite;
                }
                if (this.weaponLDown != null)
                {
                    this._weaponLDown = this.weaponLDown.sprite;
                }
                // Seeds keys 1 to 4, so the cache is complete before anything indexes it.
                this.clearDressCache();
            }
        }
        /// <summary>
        /// Builds the slot map from a pet's dresses and applies it. For example, phase 3 with a
        /// urlSwf of "x" gives initEquipUrl "x_3", so any slot without a dress reverts to that
        /// bundle instead of the saved sprites.
        /// </summary>
        public void changeDressFight(User_pet _userPet)
        {
            if (body == null)
            {
                return;
            }
            // Emptying slots 1 to 4 first means a slot the pet has no dress for stays empty, and
            // changeDress then reverts it.
            this.clearDressCache();
            this.phase = _userPet.BGrow.GetPhaseUI;
            if (_userPet.BGrow.GetPhaseUI > 1)
            {
                this.initEquipUrl = _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
            }
            int num = 0;
            // A null dress list counts as zero dresses, and then all four slots are reverted.
            if (_userPet.UserDresses != null)
            {
                num = _userPet.UserDresses.Count;
            }
            for (int i = 0; i < num; i++)
            {
                // Keyed by the dress's part, so when two dresses share a part the later one wins.
                // Parts outside 1 to 4 are stored but never applied.
                this.dressDCache[_userPet.UserDresses[i].BaseDress.part] = _userPet.UserDresses[i].BaseDress.urlSwf;
            }
            this.changeDress(this.dressDCache, false);
        }
        /// <summary>
        /// Empties slots 1 to 4 and leaves any other keys as they are.
        /// </summary>
        private void clearDressCache()
        {
            this.dressDCache[1] = string.Empty;
            this.dressDCache[2] = string.Empty;
            this.dressDCache[3] = string.Empty;
            this.dressDCache[4] = string.Empty;
        }
        /// <summary>
        /// Starts one load for each slot that holds a dress, and each swap waits for its own
        /// LoadAsset callback. A slot without a dress is reverted, unless _isDressShop is true, in
        /// which case the slot keeps what it shows now.
        /// </summary>
        public void changeDress(Dictionary<int, string> dressD, bool _isDressShop = false)
        {
            if (body == null)
            {
                return;
            }
            // The cache becomes the caller's own dictionary rather than a copy. Later writes by
            // clearDressCache, revertDressOne or changeDressFight therefore land in that same
            // object. It must hold keys 1 to 4, or the lookups below throw.
            this.dressDCache = dressD;
            if (dressD[1] != string.Empty)
            {
                AppLoad.LoadAsset("icon/dressrole/" + dressD[1].ToLower(), "bodyPart", delegate
                {
                    // dressD[1] is read when the callback runs, not when the load starts, and
                    // changeHead reads slot 1 from this same dictionary to choose the head2
                    // sprite.
                    this.changeHead(dressD[1]);
                    this.LoadComplete();
                });
            }
            else if (!_isDressShop)
            {
                this.revertDressOne(1);
            }
            if (dressD[2] != string.Empty)
            {
                AppLoad.LoadAsset("icon/dressrole/" + dressD[2].ToLower(), "bodyPart", delegate
                {
                    this.changeBody(dressD[2]);
                    this.LoadComplete();
                });
            }
            else if (!_isDressShop)
            {
                this.revertDressOne(2);
            }
            if (dressD[3] != string.Empty)
            {
                AppLoad.LoadAsset("icon/dressrole/" + dressD[3].ToLower(), "bodyPart", delegate
                {
                    this.changeBack(dressD[3]);
                    this.LoadComplete();
                });
            }
            else if (!_isDressShop)
            {
                this.revertDressOne(3);
            }
            if (dressD[4] != string.Empty)
            {
                AppLoad.LoadAsset("icon/dressrole/" + dressD[4].ToLower(), "bodyPart", delegate
                {
                    this.changeWeapon(dressD[4]);
                    this.LoadComplete();
                });
            }
            else if (!_isDressShop)
            {
                this.revertDressOne(4);
            }
        }
        /// <summary>
        /// Empties all four slots and then reverts each one. With initEquipUrl set, every slot
        /// reloads that bundle; otherwise the sprites saved in Awake come back.
        /// </summary>
        public void revertDressAll()
        {
            if (body == null)
            {
                return;
            }
            this.clearDressCache();
            this.revertDressOne(1);
            this.revertDressOne(2);
            this.revertDressOne(3);
            this.revertDressOne(4);
        }
        /// <summary>
        /// For slots 1 to 4, loads the initEquipUrl bundle when it is set, or else writes the saved
        /// sprites back directly. Any other slot number is marked empty in the cache and the method
        /// returns with no swap and no LoadComplete.
        /// </summary>
        public void revertDressOne(int _part)
        {
            if (body == null)
            {
                return;
            }
            // The slot is marked empty before any load starts. For slot 1 this means changeHead
            // later keeps head2 on its saved sprite while head takes the initEquipUrl sprite.
            this.dressDCache[_part] = string.Empty;
            switch (_part)
            {
                case 1:
                    {
                        if (this.initEquipUrl != string.Empty)
                        {
                            AppLoad.LoadAsset("icon/dressrole/" + this.initEquipUrl.ToLower(), "bodyPart", delegate
                            {
                                this.changeHead(this.initEquipUrl);
                                this.LoadComplete();
                            });
                        }
                        else
                        {
                            this.head.sprite = this._head;
                            // head2 is optional here, as in Awake and changeHead.
                            if (this.head2 != null)
                            {
                                this.head2.sprite = this._head2;
                            }
                            // Shows each renderer whose saved sprite is set and hides each one
                            // whose saved sprite is null.
                            this.LoadComplete();
                        }
                        break;
                    }
                case 2:
                    {
                        if (this.initEquipUrl != string.Empty)
                        {
                            AppLoad.LoadAsset("icon/dressrole/" + this.initEquipUrl.ToLower(), "bodyPart", delegate
                            {
                                this.changeBody(this.initEquipUrl);
                                this.LoadComplete();
                            });
                        }
                        else
                        {
                            // Restores every body layer. The leg, arm and hand renderers are
                            // written without null checks, the same rule Awake relies on.
                            this.body.sprite = this._body;
                            this.leg_left.sprite = this._leg_left;
                            this.leg_right.sprite = this._leg_right;
                            this.arm_left.sprite = this._arm_left;
                            this.arm_right.sprite = this._arm_right;
                            if (this.arm_left2 != null)
                            {
                                this.arm_left2.sprite = this._arm_left2;
                            }
                            if (this.arm_right2 != null)
                            {
                                this.arm_right2.sprite = this._arm_right2;
                            }
                            this.hand_left.sprite = this._hand_left;
                            this.hand_right.sprite = this._hand_right;
                            if (this.cloakup != null)
                            {
                                this.cloakup.sprite = this._cloakup;
                            }
                            if (this.cloakdown != null)
                            {
                                this.cloakdown.sprite = this._cloakdown;
                            }
                            if (this.cloakLeft != null)
                            {
                                this.cloakLeft.sprite = this._cloakLeft;
                            }
                            if (this.cloakRight != null)
                            {
                                this.cloakRight.sprite = this._cloakRight;
                            }
                            if (this.cloakMiddle != null)
                            {
                                this.cloakMiddle.sprite = this._cloakMiddle;
                            }
                            if (this.skirtFront != null)
                            {
                                this.skirtFront.sprite = this._skirtFront;
                            }
                            if (this.skirtBehind != null)
                            {
                                this.skirtBehind.sprite = this._skirtBehind;
                            }
                            if (this.skirtBehindR != null)
                            {
                                this.skirtBehindR.sprite = this._skirtBehindR;
                            }
                            if (this.skirtBehindL != null)
                            {
                                this.skirtBehindL.sprite = this._skirtBehindL;
                            }
                            this.LoadComplete();
                        }
                        break;
                    }
                case 3:
                    {
                        if (this.initEquipUrl != string.Empty)
                        {
                            AppLoad.LoadAsset("icon/dressrole/" + this.initEquipUrl.ToLower(), "bodyPart", delegate
                            {
                                this.changeBack(this.initEquipUrl);
                                this.LoadComplete();
                            });
                        }
                        else
                        {
                            // Both wings get the single _wings sprite that was saved from wingR.
                            if (this.wingR != null)
                            {
                                this.wingR.sprite = this._wings;
                            }
                            if (this.wingL != null)
                            {
                                this.wingL.sprite = this._wings;
                            }
                            if (this.back != null)
                            {
                                this.back.sprite = this._back;
                            }
                            this.LoadComplete();
                        }
                        break;
                    }
                case 4:
                    {
                        if (this.initEquipUrl != string.Empty)
                        {
                            AppLoad.LoadAsset("icon/dressrole/" + this.initEquipUrl.ToLower(), "bodyPart", delegate
                            {
                                this.changeWeapon(this.initEquipUrl);
                                this.LoadComplete();
                            });
                        }
                        else
                        {
                            if (this.weaponR != null)
                            {
                                this.weaponR.sprite = this._weaponR;
                            }
                            if (this.weaponL != null)
                            {
                                this.weaponL.sprite = this._weaponL;
                            }
                            if (this.weaponL2 != null)
                            {
                                this.weaponL2.sprite = this._weaponL2;
                            }
                            if (this.weaponLDown != null)
                            {
                                this.weaponLDown.sprite = this._weaponLDown;
                            }
                            this.LoadComplete();
                        }
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
        }
        /// <summary>
        /// Looks up sprites in the bundle at "icon/dressrole/" plus the lowercased name, the same
        /// key LoadAsset was given. head2 takes the bundle's "head2" only while slot 1 holds a
        /// dress. When slot 1 is empty, as in a revert to initEquipUrl, head2 gets its saved sprite
        /// back.
        /// </summary>
        private void changeHead(string _dressUrl)
        {
            string text = "icon/dressrole/" + _dressUrl.ToLower();
            if (this.head != null)
            {
                this.head.sprite = LoadManager.GetBundleAsset<Sprite>(text, "head");
            }
            if (this.head2 != null)
            {
                if (dressDCache[1] == string.Empty)
                {
                    this.head2.sprite = this._head2;
                }
                else
                {
                    this.head2.sprite = LoadManager.GetBundleAsset<Sprite>(text, "head2");
                }
            }
        }
        /// <summary>
        /// Gives each assigned body layer the bundle asset of its own name and skips unassigned
        /// renderers.
        /// </summary>
        private void changeBody(string _dressUrl)
        {
            string text = "icon/dressrole/" + _dressUrl.ToLower();
            if (this.body != null)
            {
                this.body.sprite = LoadManager.GetBundleAsset<Sprite>(text, "body");
            }
            if (this.leg_left != null)
            {
                this.leg_left.sprite = LoadManager.GetBundleAsset<Sprite>(text, "leg_left");
            }
            if (this.leg_right != null)
            {
                this.leg_right.sprite = LoadManager.GetBundleAsset<Sprite>(text, "leg_right");
            }
            if (this.arm_left != null)
            {
                this.arm_left.sprite = LoadManager.GetBundleAsset<Sprite>(text, "arm_left");
            }
            if (this.arm_right != null)
            {
                this.arm_right.sprite = LoadManager.GetBundleAsset<Sprite>(text, "arm_right");
            }
            if (this.arm_left2 != null)
            {
                this.arm_left2.sprite = LoadManager.GetBundleAsset<Sprite>(text, "arm_left2");
            }
            if (this.arm_right2 != null)
            {
                this.arm_right2.sprite = LoadManager.GetBundleAsset<Sprite>(text, "arm_right2");
            }
            if (this.hand_left != null)
            {
                this.hand_left.sprite = LoadManager.GetBundleAsset<Sprite>(text, "hand_left");
            }
            if (this.hand_right != null)
            {
                this.hand_right.sprite = LoadManager.GetBundleAsset<Sprite>(text, "hand_right");
            }
            if (this.cloakup != null)
            {
                this.cloakup.sprite = LoadManager.GetBundleAsset<Sprite>(text, "cloakup");
            }
            if (this.cloakdown != null)
            {
                this.cloakdown.sprite = LoadManager.GetBundleAsset<Sprite>(text, "cloakdown");
            }
            if (this.cloakLeft != null)
            {
                this.cloakLeft.sprite = LoadManager.GetBundleAsset<Sprite>(text, "cloakLR");
            }
            // cloakRight copies the sprite that cloakLeft just took from the shared "cloakLR"
            // asset, so cloakRight needs cloakLeft assigned whenever it is assigned itself.
            if (this.cloakRight != null)
            {
                this.cloakRight.sprite = this.cloakLeft.sprite;
            }
            if (this.cloakMiddle != null)
            {
                this.cloakMiddle.sprite = LoadManager.GetBundleAsset<Sprite>(text, "cloakMiddle");
            }
            if (this.skirtFront != null)
            {
                this.skirtFront.sprite = LoadManager.GetBundleAsset<Sprite>(text, "skirtFront");
            }
            if (this.skirtBehind != null)
            {
                this.skirtBehind.sprite = LoadManager.GetBundleAsset<Sprite>(text, "skirtBehind");
            }
            if (this.skirtBehindR != null)
            {
                this.skirtBehindR.sprite = LoadManager.GetBundleAsset<Sprite>(text, "skirtBehind_R");
            }
            if (this.skirtBehindL != null)
            {
                this.skirtBehindL.sprite = LoadManager.GetBundleAsset<Sprite>(text, "skirtBehind_L");
            }
        }
        /// <summary>
        /// A single "wings" asset serves both sides: wingL copies wingR's new sprite, so wingL
        /// needs wingR assigned.
        /// </summary>
        private void changeBack(string _dressUrl)
        {
            string text = "icon/dressrole/" + _dressUrl.ToLower();
            if (this.wingR != null)
            {
                this.wingR.sprite = LoadManager.GetBundleAsset<Sprite>(text, "wings");
            }
            if (this.wingL != null)
            {
                this.wingL.sprite = this.wingR.sprite;
            }
            if (this.back != null)
            {
                this.back.sprite = LoadManager.GetBundleAsset<Sprite>(text, "back");
            }
        }
        private void changeWeapon(string _dressUrl)
        {
            string text = "icon/dressrole/" + _dressUrl.ToLower();
            if (this.weaponR != null)
            {
                this.weaponR.sprite = LoadManager.GetBundleAsset<Sprite>(text, "weaponR");
            }
            if (this.weaponL != null)
            {
                this.weaponL.sprite = LoadManager.GetBundleAsset<Sprite>(text, "weaponL");
            }
            if (this.weaponL2 != null)
            {
                this.weaponL2.sprite = LoadManager.GetBundleAsset<Sprite>(text, "weaponL2");
            }
            // weaponLDown reuses weaponL's sprite instead of loading an asset of its own, so it
            // needs weaponL assigned.
            if (this.weaponLDown != null)
            {
                this.weaponLDown.sprite = this.weaponL.sprite;
            }
        }
        private void LoadComplete()
        {
            this.UpdateSpriteRenderer();
        }
        private void UpdateSpriteRenderer()
        {
            // GetComponentsInChildren returns this object and, by default, only its active
            // children. A renderer is turned on exactly when it holds a sprite, so a layer left
            // with a null sprite is hidden, and one that gets a sprite again is shown.
            SpriteRenderer[] componentsInChildren = base.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                SpriteRenderer spriteRenderer = componentsInChildren[i];
                spriteRenderer.enabled = (spriteRenderer.sprite != null);
            }
        }
    }
}
