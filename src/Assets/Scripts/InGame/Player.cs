using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ObjUtil;



/// <summary>
/// Main Player script.
/// </summary>
public class Player : GameMonoBehaviour
{
    //Private constants
    const float c_fMinScale = 0.65f;
    const float c_fSinSpeed = 2.0f;
    const float c_fSinMul = 0.1f;
    /// <summary>
    /// After death the balloon widens by m_fScaleMul (1.06) each physics step for c_fGrowTime, then
    /// narrows by c_fScaleSmall (0.98) each step until its x scale drops below c_fMinScale.
    /// </summary>
    const float c_fGrowTime = 0.16f;
    const float c_fScaleSmall = 0.98f;
    /// <summary>
    /// Downward impulse applied once on death, on top of the gravity switched on at the same time.
    /// </summary>
    const float c_fDownSpeed = 40.0f;

    //Public variables
    /// <summary>
    /// Reference to the basket transform.
    /// </summary>
    public Transform  m_transBasket;
    /// <summary>
    /// Reference to the basket renderer.
    /// </summary>
    public Renderer   m_rendererBasket;
    /// <summary>
    /// Time that the wind is ignored after receiving static wind.
    /// </summary>
    public float       m_fResetReceivedStaticWindTime;
    /// <summary>
    /// Time that the wind is ignored after being pushed away from a damaging object.
    /// </summary>
    [HideInInspector]
    public float           m_fIgnoreWindTime; //Determine if in SectionSetter.cs it should ignore Wind, because the Player gets pushed by the wind from objects.
    /// <summary>
    /// Copied into m_fIgnoreWindTime whenever a damage-layer object is touched.
    /// </summary>
    public float      m_fAvoidDamageIgnoreWindTime;

    //Private variables
    #region Graphical
    /// <summary>
    /// Reference to the material of the damage mesh which is the damage visualization.
    /// </summary>
    private Material  m_matDamage;

    /// <summary>
    /// Start color of the rim in the balloon mesh.
    /// </summary>
    private Color     m_coRimColorStart;
    /// <summary>
    /// Color of the rim in the balloon mesh when taking a hit.
    /// </summary>
    private Color     m_coRimColorDamage = new Color(1,.2f,0,0);
    /// <summary>
    /// Color of the whole balloon after taking a hit.
    /// </summary>
    private Color     m_coColorDamage = new Color(1,.5f,.5f,.5f);
    /// <summary>
    /// Start value of the the rim power of the balloon.
    /// </summary>
    private float     m_fRimPowerStart;
    /// <summary>
    /// Value of the rim power of the balloon after taking a hit.
    /// </summary>
    private float     m_fRimPowerDamage = 0.5f;

    /// <summary>
    /// Reference to the renderer for the ballon item with all diferent textures.
    /// </summary>
    public Renderer   m_renderDamage;

    /// <summary>
    /// Coroutine which animates the fade back of the damage visualization.
    /// </summary>
    private CoroLerp  m_clDmgVisFadeBack;
    /// <summary>
    /// Animation curve for fade back of the damage visualization.
    /// </summary>
    public AnimationCurve m_acDmgVisFadeBack;

    #endregion

    /// <summary>
    /// True when the Player is invincible after taking a hit.
    /// </summary>
    private bool      m_bGodMode;

    /// <summary>
    /// The x-value shows how much life the player has to show the undamaged ballon. The y-value shows until wich percentage it should show the mildly damaged ballon. The z-value how much we show the normal damaged balloon and after that the highly damaged balloon is shown.
    /// </summary>
    public Vector3 m_v3HitDamageVisualPercentage;
    /// <summary>
    /// Defines if the Player is always invincible.
    /// </summary>
    public bool    m_bAllwaysGodMode;
    /// <summary>
    /// Reference to the Particlesystem used for getting hit.
    /// </summary>
    public ParticleSystem m_particleSystem;
    /// <summary>
    /// Reference to the transform from m_particleSystem. The animation overwrites the rotation.
    /// </summary>
    public Transform m_transParticleSystem;
    /// <summary>
    /// Activated only when health falls into the lowest visual band.
    /// </summary>
    public Transform m_transCriticalDamage;
    /// <summary>
    /// Health value of the Player at the start.
    /// </summary>
    private float     m_fStartHealth;
    /// <summary>
    /// True if the Player is dead.
    /// </summary>
    private bool      m_bDead;
    /// <summary>
    /// Rigidbody of the Player.
    /// </summary>
    private Rigidbody m_rigidThis;

    /// <summary>
    /// Force applied backwards to the Player at the start.
    /// </summary>
    public float      m_fStartForce = 250;
    /// <summary>
    /// Maximum forward speed of the Player.
    /// </summary>
    public float      m_fMaxSpeed = 15;
    /// <summary>
    /// Minimum forward speed of the Player.
    /// </summary>
    public float      m_fMinSpeed = 5;
    /// <summary>
    /// Amount of damage before being shot down.
    /// </summary>
    public float      m_fHealth = 500;
    /// <summary>
    /// Minimum amount of damage that actually hurts the player.
    /// </summary>
    public float      m_fIgnoreDamage = 10;
    /// <summary>
    /// Maximum amount of damage a hit can acount for.
    /// </summary>
    public float      m_fMaxDamage = 30;
    /// <summary>
    /// If you hit any item that hurts the Player it gets multiplied with this value.
    /// </summary>
    public float      m_fHitDamageMultiplier = 1;
    /// <summary>
    /// Time in seconds that the Player is invincible after taking a hit.
    /// </summary>
    public float      m_fGodModeTime = 1;
    /// <summary>
    /// Waiting time unti showing game over screen after being shot down.
    /// </summary>
    public float      m_fDieTime = 3;
    /// <summary>
    /// adjust this value to the duration of the particlesystem's larger burst
    /// </summary>
    public float      m_fParticelMaxTime = 3;

    /// <summary>
    /// Last measured value of Player's rotation.
    /// </summary>
    private Vector3   m_v3LastRotation = Vector3.zero;

    /// <summary>
    /// Minimum relative collision speed that plays a hit sound.
    /// </summary>
    public float      m_fHitAudioTreshold = 5;
    /// <summary>
    /// Time delay between the hit sounds.
    /// </summary>
    public float      m_fHitSoundDelay = 2;
    /// <summary>
    /// True when you can play a new random hit sound.
    /// </summary>
    private bool      m_bCanPlayHitSound = true;
    /// <summary>
    /// The velocity angle offset between old  at new velocity, that is needed to count a collision as a hit without the item making contact. The actually velocity direction is without an offset from the old direction.
    /// </summary>
    public float      m_fDamgeAngle = 60;
    /// <summary>
    /// Velocity of the last frame.
    /// </summary>
    private Vector3   m_v3OldVelocity = Vector3.zero;
    /// <summary>
    /// Scale multiplicator for losing balloon after being shot down.
    /// </summary>
    private float     m_fScaleMul = 1.06f;
    /// <summary>
    /// Push-back force away from a damaging object, used unless it carries an AvoidDamageOverwrite.
    /// </summary>
    public float      m_fAvoidDamageForce = 10;

    #region AudioSource
    /// <summary>
    /// Reference to the audio source for your steam hissing and the hit audio sources.
    /// </summary>
    public AudioSource    m_audioSourceSteam;
    /// <summary>
    /// Reference to the MiAudioSource for m_audioSourceSteam.
    /// </summary>
    private MiAudioSource m_miAudioSourceSteam;
    /// <summary>
    /// Audioclips for the basket hit sounds.
    /// </summary>
    public AudioClip[]    m_arraySfx;
    #endregion

    /// <summary>
    /// Transform of this GameObject.
    /// </summary>
    public Transform  m_transPlayer;
    /// <summary>
    /// Position of the player from the last frame.
    /// </summary>
    private Vector3 m_v3OldPos;

    /// <summary>
    /// Reference to the balloon bones.
    /// </summary>
    public Transform[]  m_arrayTransBones;

    /// <summary>
    /// Animation timer for the swing down animation.
    /// </summary>
    private float     m_fAnimTime;
    /// <summary>
    /// True when the balloon should swing.
    /// </summary>
    private bool      m_bSinAnim;

    /// <summary>
    /// True if you used the magnethook this frame.
    /// </summary>
    private bool      m_bUsedHook;
    private bool      m_bZL;

    public override void Awake()
    {
        base.Awake();
        // The profile setting replaces any value set in the inspector.
        m_bAllwaysGodMode = PlayerProfile.m_bGodMode;
        m_transPlayer = m_transThis;
        m_v3OldPos = m_transThis.position;
        // Static reference used by OnTriggerEnter and by other scripts.
        s_Player = this;

        //rigidbody
        m_rigidThis = rigidbody;
        // Zero thresholds stop the body from falling asleep at low speed; FixedUpdate also wakes
        // it every step.
        m_rigidThis.sleepVelocity = 0;
        m_rigidThis.sleepAngularVelocity = 0;
        //rigidbody

        Texture2D textureBasket = loadTextures("Basket");
        // loadTextures returns null when the file is missing, and the renderer then keeps its
        // current texture.
        Texture2D textureBallon = loadTextures("Ballon");

        if (textureBasket != null)
        { m_rendererBasket.material.mainTexture = textureBasket; }
        if (textureBallon != null)
        { m_renderDamage.material.mainTexture = textureBallon; }

        // Captured before any damage; every health percentage is taken against this value.
        m_fStartHealth = m_fHealth;
        // Reading .material gives this renderer its own material copy, so the offset and colour
        // changes below stay off the shared asset.
        m_matDamage = m_renderDamage.material;
        // Selects the undamaged quarter of the 2x2 texture atlas, the same one addDamage uses
        // above the first threshold.
        m_matDamage.mainTextureOffset = new Vector2(0,.5f);
        m_coRimColorStart = m_matDamage.GetColor("_RimColor");
        m_fRimPowerStart = m_matDamage.GetFloat("_RimPower");
        m_clDmgVisFadeBack = new CoroLerp();

        // Time scale survives scene loads, so it is set back to normal here.
        Time.timeScale = 1;
        // A Force-mode push added only once acts for a single physics step.
        m_rigidThis.AddForce(-m_transThis.forward * m_fStartForce, ForceMode.Force);
        m_miAudioSourceSteam = MiAudioSource.miAudioSource(this.gameObject, m_audioSourceSteam);
    }

    /// <summary>
    /// Turns the hook on or off
    /// </summary>
    /// <param name="_bOn"></param>
    private void useHook(bool _bOn)
    {
        ObjectManager.m_hook.useHook(_bOn);
    }


    private void OnCollisionEnter(Collision _collision)
    {
        // Impact strength is the relative speed of the two bodies.
        float fDamage = _collision.relativeVelocity.magnitude;
        //Play sound
        if (m_bCanPlayHitSound && fDamage > m_fHitAudioTreshold)
        {
            // Each accepted hit starts soundDelay, which blocks further hit sounds for
            // m_fHitSoundDelay.
            m_miAudioSourceSteam.PlayOneShot(m_arraySfx[UnityEngine.Random.Range(0, m_arraySfx.Length)]);
            StartCoroutine(soundDelay());
        }

        // Hit-damage layers are tested first, so an object in both masks is treated as a
        // hit-damage object.
        if ((GameMonoBehaviour.c_flagHitDamage & 1 << _collision.gameObject.layer) != 0)
        {
            fDamage *= m_fHitDamageMultiplier;

            // Example: a 12 unit/s impact with multiplier 1 passes the threshold of 10; addDamage
            // later caps it at m_fMaxDamage.
            if (fDamage >= m_fIgnoreDamage)
            {
                Vector3 newVelocity = m_rigidThis.velocity; //New velocity of this frame.
                // m_v3OldVelocity is from the previous FixedUpdate; grazing contacts that barely
                // bend the path deal no damage.
                if (Vector3.Angle(m_v3OldVelocity, newVelocity) > m_fDamgeAngle) //To make sure no side hits are counted as damage.
                {
                    addDamage(fDamage, _collision.contacts[0].point, _collision.contacts[0].normal);
                }
            }
        }
        else if ((GameMonoBehaviour.c_flagDamage & 1 << _collision.gameObject.layer) != 0)
        {
            // Damage-layer objects always deal the full m_fMaxDamage, whatever the impact speed.
            addDamage(m_fMaxDamage, _collision.contacts[0].point, _collision.contacts[0].normal);
            AvoidDamageOverwrite overwrite = _collision.gameObject.GetComponent<AvoidDamageOverwrite>();

            // Velocity is cleared before the push so the push is not cancelled by the current
            // motion.
            m_rigidThis.velocity = Vector3.zero;
            // Pauses wind handling so the push-back is not overridden right away.
            m_fIgnoreWindTime = m_fAvoidDamageIgnoreWindTime;
            if (overwrite != null)
            {
                m_rigidThis.AddForce((m_transThis.position - _collision.transform.position).normalized * overwrite.m_fValue, ForceMode.Force);
            }
            else
            {
                m_rigidThis.AddForce((m_transThis.position - _collision.transform.position).normalized * m_fAvoidDamageForce, ForceMode.Force);
            }
        }
    }
    private void OnTriggerEnter(Collider _colliderEnter)
    {
        // The static reference is set in Awake; without it there is no player to damage.
        if (GameMonoBehaviour.s_Player == null)
        {
            return;
        }

        if ((GameMonoBehaviour.c_flagDamage & 1 << _colliderEnter.gameObject.layer) != 0)
        {
            GameMonoBehaviour.s_Player.addDamage(m_fMaxDamage, m_transPlayer.position, Vector3.up);
            AvoidDamageOverwrite overwrite = _colliderEnter.gameObject.GetComponent<AvoidDamageOverwrite>();

            m_rigidThis.velocity = Vector3.zero;
            m_fIgnoreWindTime = m_fAvoidDamageIgnoreWindTime;
            if (overwrite != null)
            {
                m_rigidThis.AddForce((m_transThis.position - _colliderEnter.transform.position).normalized * overwrite.m_fValue, ForceMode.Force);
            }
            else
            {
                m_rigidThis.AddForce((m_transThis.position - _colliderEnter.transform.position).normalized * m_fAvoidDamageForce, ForceMode.Force);
            }
        }
    }


    /// <summary>
    /// Global function to add damage to the Player that always has to be called when the player takes damage.
    /// </summary>
    /// <param name="_fDamage"></param>
    /// <param name="_v3HitPoint"></param>
    /// <param name="_v3HitDirection"></param>
    public void addDamage(float _fDamage, Vector3 _v3HitPoint, Vector3 _v3HitDirection)
    {
        // A hit must pass the threshold here as well, since other scripts call this method
        // directly.
        if (!m_bAllwaysGodMode && _fDamage >= m_fIgnoreDamage && !m_bGodMode)
        {
            // Set before anything else, so further hits are ignored until stopGodMode clears it;
            // after death it is never cleared.
            m_bGodMode = true;

            // Example: a 45 damage hit with m_fMaxDamage 30 removes 30.
            float fDamage = Mathf.Min(_fDamage, m_fMaxDamage);
            m_fHealth -= fDamage;

            Vector3 v3New = _v3HitPoint - m_transParticleSystem.position;
            // Flattened so the particle emitter turns only in the horizontal plane toward the hit.
            v3New.y = 0;
            m_transParticleSystem.localRotation = Quaternion.LookRotation(v3New.normalized);

            // Example: with 500 start health, three capped hits of 30 leave 410, so the percentage
            // is 0.82.
            float fPercentage = m_fHealth / m_fStartHealth;
            // Each band shows a different quarter of the 2x2 damage atlas and records its level in
            // InGameStats.iDamage.
            if (fPercentage > m_v3HitDamageVisualPercentage.x)
            { m_matDamage.mainTextureOffset = new Vector2(0,0.5f); }
            else if(fPercentage > m_v3HitDamageVisualPercentage.y)
            { 
                m_matDamage.mainTextureOffset = new Vector2(0.5f,0.5f);
                InGameStats.iDamage = 1;
            }
            else if(fPercentage > m_v3HitDamageVisualPercentage.z)
            { 
                m_matDamage.mainTextureOffset = new Vector2(0,0);
                InGameStats.iDamage = 2;
            }
            else
            {
                m_matDamage.mainTextureOffset = new Vector2(0.5f,0);
                InGameStats.iDamage = 3;
                m_transCriticalDamage.gameObject.active = true;
            }

            m_particleSystem.Play();
            m_miAudioSourceSteam.play();
            if (m_fHealth <= 0 && !m_bDead)
            {
                m_bDead = true;
                // Releasing constraints and enabling gravity lets the balloon fall and tumble
                // freely.
                m_rigidThis.constraints = RigidbodyConstraints.None;
                m_rigidThis.useGravity = true; //let that break that ballon
                m_transBasket.gameObject.layer = (int)GameLayer.Player;
                m_rigidThis.AddForce(Vector3.down * c_fDownSpeed, ForceMode.Impulse); //again to be sure to have an impact that breaks that ballon apart!


                // Joints and bone rigidbodies are removed and the bones reparented so they follow
                // the shrinking body.
                for (int i = 0; i < m_arrayTransBones.Length; i++)
                {
                    Destroy(m_arrayTransBones[i].GetComponentInChildren<ConfigurableJoint>());
                    Destroy(m_arrayTransBones[i].GetComponentInChildren<Rigidbody>());
                    m_arrayTransBones[i].parent = m_transThis;
                }

                m_transParticleSystem.LookAt(m_transThis.position + Vector3.up);
                // Stops pending stopGodMode, soundDelay and stopParticle coroutines, so god mode
                // stays on; the effects needed after death are started only afterwards.
                StopAllCoroutines();
                Debug.Log("Stopped");
                visualizeDamage();
                // After c_fGrowTime, switches the per-step scale factor from growing to shrinking.
                StartCoroutine(changeScaleing());
                StartCoroutine(gameOver());
            }
            else if(!m_bDead)
            {
                visualizeDamage();
                StartCoroutine(stopParticle(m_fParticelMaxTime));
                StartCoroutine(stopGodMode());
            }
        }
    }

    private void visualizeDamage()
    {
        m_matDamage.SetColor("_RimColor", m_coRimColorDamage);
        m_matDamage.SetColor("_Color", m_coColorDamage);
        m_matDamage.SetFloat("_RimPower", m_fRimPowerDamage);
        // Shows the damage look at once, then fades it back through animateFadeBack.
        m_clDmgVisFadeBack.start(this, m_acDmgVisFadeBack, 1, 0, animateFadeBack, visualizeDamageFinish, 1, MiTime.TimeMode.deltaTime);
    }

    private void visualizeDamageFinish()
    {
    }

    /// <summary>
    /// _fValue 0 gives the full damage look, 1 gives the start values.
    /// </summary>
    private void animateFadeBack(float _fValue)
    {
        Color col = Color.Lerp(m_coRimColorDamage, m_coRimColorStart, _fValue);
        m_matDamage.SetColor("_RimColor", col);

        // The base colour returns to a fixed white with alpha 0.5, not to a value read from the
        // material.
        col = Color.Lerp(m_coColorDamage, new Color(1, 1, 1, 0.5f), _fValue);
        m_matDamage.SetColor("_Color", col);

        float fRimPower = Mathf.Lerp(m_fRimPowerDamage, m_fRimPowerStart, _fValue);
        m_matDamage.SetFloat("_RimPower", fRimPower);
    }

    IEnumerator stopParticle(float _fParticelTime)
    {
        yield return new WaitForSeconds(_fParticelTime);
        m_particleSystem.Stop();
    }


    IEnumerator soundDelay()
    {
        m_bCanPlayHitSound = false;
        yield return new WaitForSeconds(m_fHitSoundDelay);
        m_bCanPlayHitSound = true;
    }


    IEnumerator stopGodMode()
    {
        yield return new WaitForSeconds(m_fGodModeTime);
        m_bGodMode = false;
    }

    IEnumerator changeScaleing()
    {
        yield return new WaitForSeconds(c_fGrowTime);
        m_fScaleMul = c_fScaleSmall;
    }

    IEnumerator gameOver()
    {
        yield return new WaitForSeconds(m_fDieTime);
        // Reloads the current level.
        PlayerProfile.m_loadingHandler.load(Application.loadedLevelName, false);
    }



    /// <summary>
    /// While alive, flipping is checked each step; after death the balloon first scales, then
    /// swings once small enough.
    /// </summary>
    private void FixedUpdate()
    {
        if (!m_bDead)
        { fixRotation(); }
        else if (!m_bSinAnim)
        {
            // Only x and z are scaled. Example, starting from scale 1 with the default 0.02 s
            // step: eight steps at 1.06 give about 1.59, and about 44 steps at 0.98 then bring it
            // below 0.65.
            m_transThis.localScale = new Vector3(m_transThis.localScale.x * m_fScaleMul, m_transThis.localScale.y, m_transThis.localScale.z * m_fScaleMul);
            if (m_transThis.localScale.x < c_fMinScale)
            {
                m_bSinAnim = true;
            }
        }
        else
        {
            // Swings between 0.55 and 0.75 on x and z; inside FixedUpdate, Time.deltaTime returns
            // the fixed step.
            float fMul = Mathf.Sin(m_fAnimTime * c_fSinSpeed) * c_fSinMul;
            m_transThis.localScale = new Vector3(c_fMinScale + fMul, m_transThis.localScale.y, c_fMinScale + fMul);
            m_fAnimTime += Time.deltaTime;
        }
        if (m_rigidThis.IsSleeping())
        { m_rigidThis.WakeUp(); }

        // Distance keeps counting after death.
        measureDistance();

        // Stored last so the next collision check compares against this step's final velocity.
        m_v3OldVelocity = m_rigidThis.velocity;
    }

    /// <summary>
    /// Prevent from flipping.
    /// </summary>
    private void fixRotation()
    {
        // eulerAngles lie in 0..360, so the two ranges mean tilted more than 70 degrees forward or
        // back. Example: x = 75 is reverted, x = 300 (-60) is allowed.
        if ((m_transThis.eulerAngles.x < 290 && m_transThis.eulerAngles.x > 180) || (m_transThis.eulerAngles.x > 70 && m_transThis.eulerAngles.x < 180))
        {
            m_transThis.eulerAngles = m_v3LastRotation;
            // Only spin around Y is kept, so the revert is not undone by leftover tilt velocity.
            m_rigidThis.angularVelocity = new Vector3(0, m_rigidThis.angularVelocity.y, 0);
        }
        else if ((m_transThis.eulerAngles.z < 290 && m_transThis.eulerAngles.z > 180) || (m_transThis.eulerAngles.z > 70 && m_transThis.eulerAngles.z < 180))
        {
            m_transThis.eulerAngles = m_v3LastRotation;
            m_rigidThis.angularVelocity = new Vector3(0, m_rigidThis.angularVelocity.y, 0);
        }
        // Saved after any revert, so the stored pose is always within limits.
        m_v3LastRotation = m_transThis.eulerAngles;
    }

    /// <summary>
    /// Adds the distance travelled since the last frame to the total distance.
    /// </summary>
    private void measureDistance()
    {
        InGameStats.m_fTotalDistance += Vector3.Distance(m_transThis.position, m_v3OldPos);
        m_v3OldPos = m_transThis.position;
    }

    /// <summary>
    /// Reads &lt;persistentDataPath&gt;/&lt;name&gt;.daw; returns null when the file does not
    /// exist.
    /// </summary>
    private Texture2D loadTextures(string _strName)
    {
        // LoadImage resizes this 4x4 placeholder to the size of the loaded image.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);

        string strPathToFile = string.Empty;
        strPathToFile = Application.persistentDataPath + "/" + _strName + ".daw";
        if (System.IO.File.Exists(strPathToFile))
        {
            System.IO.FileStream fsTextureStream = new System.IO.FileStream(strPathToFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] byteTextureBytes = new byte[fsTextureStream.Length];
            fsTextureStream.Read(byteTextureBytes, 0, (int)fsTextureStream.Length);
            fsTextureStream.Close();
            tex.LoadImage(byteTextureBytes);
        }
        else
        {
            DisplayTraces.addMessage(strPathToFile + " not found");
            return null;
        }

        return tex;
    }
}
