/*
 * Drives the hero's Spine skeleton. On start it places and depth-sorts the hero, applies the
 * stored skin, hooks the animation completion and event callbacks, and dresses the weapon, body
 * and head slots from the currently equipped items. PlayAtkSpine cycles through the attack list
 * and speeds playback up when attacks come close together, and Update returns the hero to the
 * looping Wait animation shortly after an attack ends. PlaySkill1 blocks attacks until the skill's
 * animation event spawns its effect. The Set methods use the skeleton fetched in Start, so they
 * need Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class HeroSpine : MonoBehaviour
{
    /// <summary>
    /// Attack animations played in turn by PlayAtkSpine; index wraps back to 0 after the last one.
    /// </summary>
    [SpineAnimation]
	public List<string> AtkSpine;
    [SpineAnimation]
	public string Wait;
    [SpineAnimation]
	public string Idle;
    [SpineAnimation]
	public string Walk;

	SkeletonAnimation skeleton;

	private bool isAtkComplete;
	private bool isWaitAtk;
	private bool backtoWait;
	/// <summary>
	/// Seconds left before Update switches back to Wait; it only counts down while backtoWait is
	/// set.
	/// </summary>
	private float timeBack;

    private float t = 0.08f;
    private float timeBackDelay = 0.08f;

    string[] body;
    string weapon;
    string[] head;
    void Start () 
    {
        transform.position = PosManager.Instance.GetPosVector2(36);
        Renderer r = gameObject.GetComponent<Renderer>();
        // Objects further right and up get a lower order and are drawn behind; for example,
        // position (1, 2) gives 1000 - (100 + 200) = 700.
        r.sortingOrder = (int)(1000 - (transform.position.x * 100 + transform.position.y * 100));

        Time.timeScale = 1;
		index = 0;
		isAtkComplete = true;
		skeleton = gameObject.GetComponent<SkeletonAnimation>();
		skeleton.timeScale = 1;
        // Applies whatever SetSkin stored before Start ran, because SetSkin only applies it
        // directly once skeleton is set.
        skeleton.skeleton.SetSkin(skin);
		skeleton.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
            // Compares the state's string form with the skill name; on a match the hero returns to
            // looping Wait at once, with no delay.
            if (state.ToString() == "Skill_Big_Sword")
            {
				skeleton.state.SetAnimation(0, Wait, true);
			}
            else if (AtkSpine.Contains(state.ToString()))
            {
                // An attack goes back to Wait a moment after it ends, unless another one starts.
                backtoWait = true;
                timeBack = timeBackDelay;
            }
        };
		skeleton.state.Event += HandleEvent;

        //set equip
        EquipHeroData weaponEquip = EquipHeroManager.Instance.GetItemEquipped((int)EQUIPMENT_HERO_TYPE.WEAPON);
        // -1 is passed for any slot that has nothing equipped, here and for body and head below.
        if (weaponEquip == null)
        {
            SetWeapon(-1);
        }
        else
        {
            SetWeapon(weaponEquip.IdCsv);
        }
        EquipHeroData bodyEquip = EquipHeroManager.Instance.GetItemEquipped((int)EQUIPMENT_HERO_TYPE.BODY);
        if (bodyEquip == null)
        {
            SetBody(-1);
        }
        else
        {
            SetBody(bodyEquip.IdCsv);
        }
        EquipHeroData headEquip = EquipHeroManager.Instance.GetItemEquipped((int)EQUIPMENT_HERO_TYPE.HEAD);
        if (headEquip == null)
        {
            SetHead(-1);
        }
        else
        {
            SetHead(headEquip.IdCsv);
        }
        
    }
    public string[] GetBody()
    {
        return body;
    }
    public string GetWeapon()
    {
        return weapon;
    }
    public string[] GetHead()
    {
        return head;
    }
    public void SetBody(int id)
    {
        // The returned array is read by position: upper body, right hand, left hand, right leg,
        // left leg.
        body = EquipImageManager.Instance.GetBody(id);
        skeleton.skeleton.SetAttachment("42_UpperBody", body[0]);
        skeleton.skeleton.SetAttachment("31_Rhand", body[1]);
        skeleton.skeleton.SetAttachment("32_Lhand", body[2]);
        skeleton.skeleton.SetAttachment("51_Rleg", body[3]);
        skeleton.skeleton.SetAttachment("52_Lleg", body[4]);
    }
    public void SetWeapon(int id)
    {
        weapon = EquipImageManager.Instance.GetWeapon(id);
        skeleton.skeleton.SetAttachment("52_weapon", weapon);
    }
    public void SetHead(int id)
    {
        head = EquipImageManager.Instance.GetHead(id);
        skeleton.skeleton.SetAttachment("14_front_HAT", head[0]);
        // An empty second entry clears the back hat slot by setting a null attachment.
        if (head[1] == string.Empty)
            skeleton.skeleton.SetAttachment("15_back_HAT", null);
        else
        skeleton.skeleton.SetAttachment("15_back_HAT", head[1]);
        skeleton.skeleton.SetAttachment("12_fronthair", head[2]);
    }
    private float timeSinceAtk = 0;
    private int index = 0;
    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e){
        // Fires at the skill's event frame and spawns the effect just below the current mob,
        // rotated -90 degrees on X.
        if (e.Data.name == "Skill_Big_Sword")
        {
            Vector3 pos = StageManager.Instance.posMob.transform.position - new Vector3(0, 0.2f, 0);
            Instantiate(Resources.Load("EF/Skill1", typeof(GameObject)), pos, Quaternion.Euler(new Vector3(-90,0,0)));
            // Clearing the flag here, not on completion, lets PlayAtkSpine accept attacks again
            // from this frame on.
            isPlaySkill1 = false;
        }
    }


    public void PlayAtkSpine()
    {
        // Attacks are ignored while the big sword skill is running.
        if (isPlaySkill1) return;
        // Cancels any pending return to Wait so the new attack is not cut short.
        backtoWait = false;
        // Faster attacks play faster: 0.15 s since the last attack gives 0.3 / 0.15 = 2, while 0.5
        // s gives 0.6, which is raised to normal speed 1.
        float scale = (0.3f / timeSinceAtk);
        if (scale < 1.0f)
        {
            scale = 1.0f;
        }
        skeleton.timeScale = scale;
        timeSinceAtk = 0;
        skeleton.state.SetAnimation(0, AtkSpine[index], false);
        index++;
        if (index >= AtkSpine.Count)
            index = 0;
    }
    void Update()
    {
        timeSinceAtk += Time.deltaTime;
        if (backtoWait)
        {
            timeBack -= Time.deltaTime;
            if (timeBack <= 0)
            {
                // Restores normal speed, since an attack may have left a faster time scale.
                skeleton.timeScale = 1;
                skeleton.state.SetAnimation(0, Wait, true);
                backtoWait = false;
            }
        }
    }
	
    string skin;
    public void SetSkin(string s)
    {
        skin = s;
        // Before Start the skin is only stored; Start applies it.
        if (skeleton != null)
        {
            skeleton.skeleton.SetSkin(skin);
        }
    }

    private bool isPlaySkill1;

    public void PlaySkill1()
    {
        skeleton.timeScale = 1;
        isPlaySkill1 = true;
        skeleton.state.SetAnimation(0, "Skill_Big_Sword", false);
    }
    public void SetFly(bool fly)
    {
        skeleton.timeScale = 1;
        // The hero is hidden while flying; landing reactivates it first, then resets all three
        // slots to the not-equipped value -1.
        gameObject.SetActive(!fly);
        if (!fly)
        {
            SetWeapon(-1);
            SetBody(-1);
            SetHead(-1);
        }
    }
}
