/*
 * Keeps one combatant's stats (health, level, experience, stat upgrades and skin) and fires its
 * bullet patterns, serving both the local player and bots by checking whether a PlayerInput or a
 * BotInput component sits on the same object. Start runs CStart once, which binds the level UI for
 * the player or rolls a level and a unique name for a bot. FixedUpdate starts CUpdate every
 * physics step; it redraws the health bar, handles death, levels up bots and upgrades their skins,
 * then applies experience and regeneration. Shoot spawns a pattern chosen by Skin, which
 * UpdateSkin sets, and collisions feed damage, experience and bot targets back into the same
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class PlayerStats : MonoBehaviour {

    /// <summary>
    /// Shared by every instance; each bot draws its display name from here, retrying until no other
    /// tagged Player carries the same one.
    /// </summary>
    public static string[] Names = {"Madman", "Chuckles", "Kiber_King", "Screwtape", "esquire", "Manimal", "Switch",
        "Sandbox", "OldManWinter", "CrissCross", "cowboy", "Suicide", "commando", "Tough_Nut",
        "Crash_Override", "midas", "Zed", "Drop", "Captain_Killer", "Neophyte Believer", "Faster",
        "Desert Haze", "Mad Jack", "FastJack", "Crusher", "Cabbie", "lord", "Nessie", "psycho thinker",
        "Mad Irishman", "Hog Butcher", "Jester", "Roo Roo", "Sparkie", "Bam_Bam", "goat", "HotShot",
        "FuNkY_mOnEy", "Bludechko", "BearuBear", "bunny", "Bunny", "Momo", "Skipper", "Mac", "ErG", "EG",
        "DotaVIP", "Papito", "Cookie Monster", "Gum Drop", "ChiLLiN", "Bumblebee", "PickleHead"};

    /// <summary>
    /// Prefab cloned for every shot; each clone must carry a Bullet and a Rigidbody2D component.
    /// </summary>
    public GameObject Bullet;
    public int healthReg = 1;
    public int maxHealth = 100;
    public int kils = 0;
    public int ShootDMG = 10;
    public float ShootSpeed = 55;
    public int BodyDamage = 2;

    /// <summary>
    /// Bar whose x scale shows health as a fraction of maxHealth; its parent object is shown or
    /// hidden as a whole.
    /// </summary>
    public Transform Health;
    public float health;

    public float ShootCurrentSpeed;
    public int PlayerSpeed;

    /// <summary>
    /// updates counts stat points already spent, and lvl is the number earned, so UpdateStats only
    /// applies while updates &lt; lvl. MaxExp is the experience needed for the next level and grows
    /// by 150 per level gained.
    /// </summary>
    public int exp = 0, lvl = 0, updates = 0, MaxExp, MaxLvl;
    public int Skin = 0;

    /// <summary>
    /// Indexed by Skin - 1, so skin 1 uses Skins[0]; skin 0 keeps whatever sprite the child
    /// renderer starts with.
    /// </summary>
    public Sprite[] Skins;

    /// <summary>
    /// Taken from the first child in Start and tinted by colorOnDamage.
    /// </summary>
    public SpriteRenderer sr;

    /// <summary>
    /// Found by object name, and only for the local player; bots leave these unset and CUpdate
    /// never touches them on that path.
    /// </summary>
    public Slider sliderExp;
    public Text TextLvl;
    public TextMesh nameText;

    public string Name = "";
    // Destroy takes effect only at the end of the frame, after every physics step of that frame,
    // so this makes sure a death is handled once.
    bool dead;
    void Start()
    {
        // The first child must hold a SpriteRenderer; UpdateSkin later swaps the sprite on this
        // same child.
        sr = transform.GetChild(0).GetComponent<SpriteRenderer>();

        // CStart yields only at its end, so all of its work runs inside this call, before Start
        // returns.
        StartCoroutine(CStart());
    }
    IEnumerator CStart()
    {
        // Only the local player has a PlayerInput; its name comes from saved preferences instead
        // of the shared list.
        if (GetComponent<PlayerInput>() != null)
        {
            Name = PlayerPrefs.GetString("Name");
            nameText.text = Name;

            sliderExp = GameObject.Find("Slider").GetComponent<Slider>();
            TextLvl = GameObject.Find("TextLevel").GetComponent<Text>();
        }
        if (GetComponent<BotInput>() != null)
        {
            // Without a local player the bot keeps its inspector level and MaxExp unchanged.
            if (PlayerInput.myPlayer != null)
            {
                // Random.Range on ints excludes the upper bound. Player level 3 gives min 1 and
                // max 8, so bot levels 1 to 7; player level 28 gives min 23 and max capped at 30,
                // so 23 to 29.
                lvl = UnityEngine.Random.Range(PlayerInput.myPlayer.lvl - 5 < 0 ? 1 : PlayerInput.myPlayer.lvl - 5, PlayerInput.myPlayer.lvl + 5 > 30 ? 30 : PlayerInput.myPlayer.lvl + 5);
                // Raises the bot's experience threshold by 150 per rolled level, matching the
                // growth that CUpdate applies per level gained.
                MaxExp = MaxExp + lvl * 150;
            }
            bool changeName = true;
            while (changeName)
            {
                Name = Names[UnityEngine.Random.Range(0, Names.Length)];
                // Each pass rescans all tagged Player objects, because other bots may have taken
                // names since the last pick.
                GameObject[] pls= GameObject.FindGameObjectsWithTag("Player");

                changeName = false;
                foreach (GameObject p in pls)
                {
                    // Skips this object itself; every other tagged Player must carry a
                    // PlayerStats, or the lookup below fails.
                    if (p != null && p != gameObject)
                    if (p.GetComponent<PlayerStats>().Name.Equals(Name))
                    {
                        changeName = true;
                    }
                }
            }
            // Set only once the chosen name matches no other player's.
            nameText.text = Name;
        }
        yield return null;
    }
	/// <summary>
	/// FixedUpdate starts a new instance every step. For bots it runs to the end in that step; for
	/// the player it pauses 0.5 s before the experience and regeneration block, so with a 0.02 s
	/// step about 25 paused instances overlap and each applies that block when it resumes.
	/// </summary>
	IEnumerator CUpdate ()
    {
        //Health
        if (maxHealth<=health)
        {
            // A full bar is hidden; the checks avoid calling SetActive when the state already
            // matches.
            if (Health.parent.gameObject.activeSelf)
            {
                Health.parent.gameObject.SetActive(false);
            }
        }else
        {
            if (!Health.parent.gameObject.activeSelf)
            {
                Health.parent.gameObject.SetActive(true);
            }

            // Reduces to health / maxHealth: health 50 with maxHealth 200 gives 50 / 2 / 100 =
            // 0.25.
            Health.localScale = new Vector3(health / (maxHealth / 100f) / 100, 1, 1);
        }

        // The player and bots both clamp health and handle death, but only the player updates the
        // HUD and only bots roll upgrades.
        if (GetComponent<PlayerInput>() != null)
        {
            //Client
            if (health > maxHealth)
            {
                // The bar above was drawn before this clamp, so it only hides on the step health
                // first reaches the maximum and is redrawn from the clamped value next step.
                health = maxHealth;
            }

            //Death
            if (health < 0 && gameObject != null && !dead)
            {
                // Death needs health strictly below zero; exactly 0 survives.
                dead = true;
                // Random.Range(0, 3) returns 0, 1 or 2, so the ad is requested on about one death
                // in three.
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    AppodealAds.Unity.Api.Appodeal.show(131);
                }

                // Destroy is deferred, so the rest of this coroutine still runs during this step
                // and the UI lines below still read this object's values.
                Destroy(gameObject);
                // The spawner builds the replacement player object; the HUD found in CStart is
                // looked up again by the new one.
                PlayerSpawner.ps.CreatePlayerObject();
            }

            //UI
            TextLvl.text = "level: " + lvl;
            // Fills the slider with exp / MaxExp: 75 exp of 150 gives 0.5.
            sliderExp.value = exp / (MaxExp / 100f) / 100;
			// For the player, everything after this line runs only when this instance resumes 0.5
			// s later, so level-ups and regeneration lag behind the physics step.
			yield return new WaitForSeconds (0.5f);

        }
        else if (GetComponent<BotInput>() != null)
        {
            //NPC
            //Client
            if (health > maxHealth)
            {
                health = maxHealth;
            }

            //Death
            if (health < 0 && gameObject != null && !dead)
            {
                dead = true;
                // The counter lets the spawner see one fewer bot is alive; the dead flag keeps it
                // from dropping twice before Destroy takes effect.
                Destroy(gameObject);
                PlayerSpawner.ps.NPCCount--;
            }
            //Lvl
            if (updates < lvl)
            {
                // Tries one random stat per step while points remain. Random.Range(0, 4) yields 0
                // to 3, so bots never raise BodyDamage, and a roll on a capped stat spends nothing
                // and is retried next step.
                UpdateStats(UnityEngine.Random.Range(0, 4));
            }

            // The else-if chain makes at most one skin change per step. A level 25 bot with skin 0
            // first gets 1, 2 or 3, and on a later step moves on from that skin, for example 2 to
            // 7 or 8.
            if (lvl >= 5 && Skin == 0)
            {
                // Random.Range(1, 4) gives 1, 2 or 3, so skin 4 is not picked here.
                UpdateSkin(UnityEngine.Random.Range(1, 4));
            }else if (lvl >= 20 && Skin > 0 && Skin < 5)
            {
                if (Skin == 1)
                {
                    // Picks 5 or 6.
                    UpdateSkin(UnityEngine.Random.Range(5, 7));
                }else if(Skin == 2)
                {
                    // Picks 7 or 8.
                    UpdateSkin(UnityEngine.Random.Range(7, 9));
                }else if (Skin == 3)
                {
                    // The exclusive upper bound makes this always 10.
                    UpdateSkin(UnityEngine.Random.Range(10, 11));
                }else if (Skin == 4)
                {
                    // The exclusive upper bound makes this always 12.
                    UpdateSkin(UnityEngine.Random.Range(12, 13));
                }
            }else if (lvl >= 30 && Skin > 4 && Skin < 14)
            {
                // Skins 5 and 6 become 14, skins 7 to 9 become 15, and skins 12 and 13 become 16.
                if (Skin > 4 && Skin < 7)
                {
                    UpdateSkin(14);
                }
                else if (Skin > 6 && Skin < 10)
                {
                    UpdateSkin(15);
                }
                else if (Skin > 11 && Skin <= 13)
                {
                    // Skins 10 and 11 fall in the outer range but match no branch, so they stay as
                    // they are.
                    UpdateSkin(16);
                }
            }
        }
        //Exp
        if (exp >= MaxExp && lvl != MaxLvl)
        {
            // Carries leftover experience into the next level: exp 200 at MaxExp 150 becomes exp
            // 50, MaxExp 300, one level up, full health. Only one level is gained per run, so a
            // larger surplus takes several runs.
            exp = exp - MaxExp;
            MaxExp = MaxExp + 150;
            lvl = lvl + 1;
            health= maxHealth;
        }else if (exp >= MaxExp && lvl == MaxLvl)
        {
            // At the top level experience is pinned at the threshold, which keeps the player's
            // slider full.
            exp = MaxExp;
        }

        // Regeneration is healthReg * 2 per second. Inside FixedUpdate Time.deltaTime equals the
        // fixed step, so a bot with healthReg 1 and a 0.02 s step gains 0.04 per step; resumed
        // player instances use the frame's delta instead.
        health += healthReg * Time.deltaTime * 2;

        yield return null;
    }
    void FixedUpdate()
    {
        // A new coroutine per physics step; see CUpdate for how player instances overlap.
        StartCoroutine(CUpdate());
    }
	/// <summary>
	/// Skin picks the pattern; any value above 17 or below 0 fires nothing. Every bullet gets this
	/// object as owner and a damage value through setBullet, and an impulse of Time.deltaTime times
	/// a fixed factor, so launch strength follows the current frame time. Most patterns wait 0.1 s
	/// between bullets, so a volley spreads over time.
	/// </summary>
	public IEnumerator Shoot(Transform towerPistol, Transform towerObjUp)
    {
        if (Skin == 0)
        {
            // Basic single shot straight along the turret's up direction.
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 1)
        {
            // TransformDirection(Vector3.left) is the pistol's left in world space, so subtracting
            // it puts this bullet one unit to the right and the next one unit to the left, 0.1 s
            // apart.
            GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 2)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            // A point four units from the body's center on the side facing away from the muzzle;
            // the impulse along -up sends this bullet backwards.
            bullet = Instantiate(Bullet, transform.position + (transform.position- towerPistol.position).normalized * 4, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }else if (Skin == 3)
        {
            // One larger round, nudged one unit along the pistol's up axis.
            GameObject bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.up), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale= new Vector3(1.5f, 1.5f, 1.5f);
            // Set before the impulse, since a Rigidbody2D's velocity change from an impulse is the
            // impulse divided by its mass.
            bullet.GetComponent<Rigidbody2D>().mass = 0.2f;

            // Cast truncates: ShootDMG 10 gives 13, ShootDMG 14 gives 18 (18.2).
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.3f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 120, ForceMode2D.Impulse);

            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 4)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // Smaller, faster round; 10 * 1.25 = 12.5 truncates to 12.
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG*1.25f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 115, ForceMode2D.Impulse);

            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 5)
        {
            // Three forward bullets spaced 1.2 units apart, fired right, centre, left.
            GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 1.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 1.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 6)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            // Wider 2.2 unit spacing plus a sideways component of 35, so the outer pair fans
            // outward.
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 35, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + - towerObjUp.right * Time.deltaTime * 35, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 7)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            // After two forward bullets, two rear bullets offset one unit either side of the rear
            // point.
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4 + towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4 - towerPistol.TransformDirection(Vector3.left), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 8)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            // Side bullets start three units out along the turret's right axis and fly outward,
            // giving four directions with the front and rear shots.
            bullet = Instantiate(Bullet, towerObjUp.position - towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(- towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerObjUp.position + towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 9)
        {
            // Two rear bullets three units behind, 2.2 units apart, each with a sideways
            // component, around one forward shot.
            GameObject bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(- towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 35, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 35, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 10)
        {
            // Heavier variant of the skin 3 round: ShootDMG 10 gives 17 and force factor 125.
            GameObject bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.up), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.55f, 1.55f, 1.55f);
            bullet.GetComponent<Rigidbody2D>().mass = 0.2f;

            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.7f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 125, ForceMode2D.Impulse);

            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 11)
        {
            // ShootDMG 10 gives 16, since 16.5 truncates.
            GameObject bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.up), new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Rigidbody2D>().mass = 0.2f;

            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.65f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 120, ForceMode2D.Impulse);

            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 12)
        {
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // Small round with the strongest forward factor, 130; ShootDMG 10 gives 15.
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 130, ForceMode2D.Impulse);

            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 13)
        {
            // Large front and rear rounds, each at 1.5 times damage.
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);

        }
        else if (Skin == 14)
        {
            // Five bullets fanned by offsets of 2.2, 1.5, 0, -1.5 and -2.2 with sideways factors
            // 20, 15, 0, -15 and -20.
            GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 20, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 1.5f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 15, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 1.5f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 15, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 20, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 15)
        {
            // Four shots front, rear and sides, then four diagonal ones with a sideways factor of
            // 60: eight bullets over 0.8 s.
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerObjUp.position - towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerObjUp.position + towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);

            // These four diagonal shots match the closing burst of skin 17.
            bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);

        }
        else if (Skin == 16)
        {
            // Same four directions as skin 8, with every round enlarged and at 1.5 times damage.
            GameObject bullet = Instantiate(Bullet, towerPistol.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerObjUp.position - towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            bullet = Instantiate(Bullet, towerObjUp.position + towerObjUp.right * 3, new Quaternion(0, 0, 0, 0)) as GameObject;
            bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            bullet.GetComponent<Bullet>().setBullet(gameObject, (int)(ShootDMG * 1.5f));
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
        else if (Skin == 17)
        {

            // i runs -1, 0, 1, shifting each of the four directions by one unit per pass: twelve
            // half-size bullets 0.05 s apart, at ShootDMG / 2 with integer division (11 gives 5).
            for (int i = -1; i < 2; i++)
            {
                GameObject bullet = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * i, new Quaternion(0, 0, 0, 0)) as GameObject;
                bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG / 2);
                bullet.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
                yield return new WaitForSeconds(0.05f);
                bullet = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 4 - towerPistol.TransformDirection(Vector3.left) * i, new Quaternion(0, 0, 0, 0)) as GameObject;
                bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG / 2);
                bullet.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100, ForceMode2D.Impulse);
                yield return new WaitForSeconds(0.05f);
                // The side bullets shift along the pistol's up axis rather than its left axis, so
                // each side also gets three parallel lines.
                bullet = Instantiate(Bullet, towerObjUp.position - towerObjUp.right * 3 - towerPistol.TransformDirection(Vector3.up) * i, new Quaternion(0, 0, 0, 0)) as GameObject;
                bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG / 2);
                bullet.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                bullet.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
                yield return new WaitForSeconds(0.05f);
                bullet = Instantiate(Bullet, towerObjUp.position + towerObjUp.right * 3 - towerPistol.TransformDirection(Vector3.up) * i, new Quaternion(0, 0, 0, 0)) as GameObject;
                bullet.GetComponent<Bullet>().setBullet(gameObject, ShootDMG / 2);
                bullet.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                bullet.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.right * Time.deltaTime * 100, ForceMode2D.Impulse);
                yield return new WaitForSeconds(0.05f);
            }

            // Closes with four full-damage diagonal shots 0.1 s apart, so the whole volley takes
            // 12 * 0.05 + 4 * 0.1 = 1.0 s.
            GameObject b1 = Instantiate(Bullet, towerPistol.position - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            b1.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            b1.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            b1 = Instantiate(Bullet, towerPistol.position + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            b1.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            b1.GetComponent<Rigidbody2D>().AddRelativeForce(towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            b1 = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 - towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            b1.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            b1.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100 + towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
            b1 = Instantiate(Bullet, transform.position + (transform.position - towerPistol.position).normalized * 3 + towerPistol.TransformDirection(Vector3.left) * 2.2f, new Quaternion(0, 0, 0, 0)) as GameObject;
            b1.GetComponent<Bullet>().setBullet(gameObject, ShootDMG);
            b1.GetComponent<Rigidbody2D>().AddRelativeForce(-towerObjUp.up * Time.deltaTime * 100 + -towerObjUp.right * Time.deltaTime * 60, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);

        }
        yield return null;
    }
    //UpdateSkin()
    public void UpdateSkin(int i)
    {
        // i must run from 1 to Skins.Length, because the sprite is read at i - 1.
        Skin = i;
        // Reads child 0 again instead of using sr; it is the same renderer that Start stored.
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Skins[i-1];
    }
    //UpdateStats()
    public void UpdateStats(int i)
    {

        // Each level grants one point; a branch whose stat is already at its cap leaves updates
        // unchanged, so the point stays available. Values of i outside 0 to 4 do nothing.
        if (updates < lvl)
        {
            if (i == 0)
            {
                // From the default 1 this allows ten raises, ending at 11.
                if (healthReg < 11)
                {
                    updates++;
                    healthReg++;
                }
            }
            else if (i == 1)
            {
                // From 100 in steps of 50, ten raises reach 600; each one also refills health.
                if (maxHealth < 600)
                {
                    updates++;
                    maxHealth = maxHealth + 50;
                    health = maxHealth;
                }
            }
            else if (i == 2)
            {
                // From 10 in steps of 4, ten raises reach exactly 50.
                if (ShootDMG < 50)
                {
                    updates++;
                    ShootDMG = ShootDMG + 4;
                }
            }
            else if (i == 3)
            {
                // Lower is better here: from 55 it goes 52, 49, and so on to 31, then one more
                // step to 28, since 31 still passes the check.
                if (ShootSpeed > 30)
                {
                    updates++;
                    ShootSpeed = ShootSpeed - 3;
                }
            }
            else if (i == 4)
            {
                // From 2, ten raises end at 12.
                if (BodyDamage < 12)
                {
                    updates++;
                    BodyDamage++;
                }
            }
        }
    }
    //onCollision
    void OnCollisionEnter2D(Collision2D coll)
    {
        // The coroutine has no yield before its work, so the collision is handled within this
        // callback.
        StartCoroutine(COnCollisionEnter2D(coll));
    }
    IEnumerator COnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            colorchange();
            // Damage equals the other player's BodyDamage; every object tagged Player must carry a
            // PlayerStats.
            health -=coll.gameObject.GetComponent<PlayerStats>().BodyDamage;

            if (GetComponent<BotInput>() != null)
            {
                // A bot that is rammed turns on whoever hit it and sets its agress field to 2.
                GetComponent<BotInput>().tObj = coll.gameObject;
                GetComponent<BotInput>().agress = 2;
            }
        }else if (coll.gameObject.tag.Equals("ExpPoint"))
        {
            if (GetComponent<BotInput>() != null)
            {
                GetComponent<BotInput>().tObj = coll.gameObject;
            }
            // Experience is granted only when this contact's BodyDamage is enough to bring the
            // point's health to zero or below; health 5 against BodyDamage 2 leaves 3 and grants
            // nothing. The point's health is not changed here.
            if (coll.gameObject.GetComponent<ExpPoint>().health - BodyDamage <= 0)
            {
                exp += coll.gameObject.GetComponent<ExpPoint>().AddExp;
            }
        }
        else if (coll.gameObject.tag.Equals("Defender"))
        {
            if (GetComponent<BotInput>() != null)
            {
                // Touching a Defender only retargets a bot; no damage or experience is handled
                // here.
                GetComponent<BotInput>().tObj = coll.gameObject;
            }

        }
        yield return null;
    }
    public void colorchange()
    {
        // Runs as a coroutine so the tint can be held for 0.1 s without blocking the caller.
        StartCoroutine(colorOnDamage());
    }
    IEnumerator colorOnDamage()
    {
        if (sr != null)
        {
            // Light grey for 0.1 s, then back to plain white, which overwrites any other tint on
            // the renderer; nothing happens if sr was never found.
            sr.color = new Color(0.85f, 0.85f, 0.85f);
            yield return new WaitForSeconds(0.1f);
            sr.color = new Color(1f, 1f, 1f);
        }

    }
}
