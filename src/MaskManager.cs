/*
 * Keeps the mask catalogue and drives the mask face shown on each player's ball and on the HUD
 * icon. MaskData objects register into a static nine-slot list by MaskId, and the static members
 * look them up by id. One scene instance, stored in Awake, holds the icon and the reference scales
 * and runs the animations as coroutines. SetMaskState is the entry point: it swaps textures and
 * starts one coroutine per state, which scales, spins or moves the child named "mask", then either
 * restores it through ResetMask or hands control to TikiGamePlayManager.ContinueFinishHole.
 */
using UnityEngine;
using System.Collections;

public class MaskManager:MonoBehaviour {

    /// <summary>
    /// HUD icon that mirrors the current player's mask; every use checks it for null, so it may be
    /// left unassigned.
    /// </summary>
    public GUITexture MaskIcon;

    protected static int currentMaskId;
    /// <summary>
    /// One slot for each MaskId from 0 to 8; the capacity adds no entries, so EnsureMaskList fills
    /// the slots with nulls before the first store.
    /// </summary>
    protected static System.Collections.ArrayList maskList = new System.Collections.ArrayList(9);
    /// <summary>
    /// Set by the latest Awake; the CurrentMaskId setter and SetMaskState dereference it, so they
    /// need that Awake to have run.
    /// </summary>
    protected static MaskManager instance;
    protected Vector3 MaskIconScale;
    /// <summary>
    /// Mask scale on the normal golf ball, the reference for the shrunk-mask checks in Idle and
    /// ResetMask.
    /// </summary>
    protected Vector3 MaskBallScale;

    void Awake()
    {
        instance = this;
        if(MaskIcon!=null) {
            MaskIconScale = MaskIcon.transform.localScale;
        }
    }

    // Read once every Awake has run, so the scene's own level manager is the instance.
    void Start()
    {
        if(TikiLevelManager.Instance!=null && TikiLevelManager.Instance.GolfBallNormal!=null) {
            MaskBallScale = TikiLevelManager.Instance.GolfBallNormal.transform.Find("mask").localScale;
        }
    }

    /// <summary>
    /// Setting clamps to 0..8, so 12 becomes 8 and -3 becomes 0, then shows that mask's normal face
    /// on the icon; that update needs the mask at that id to be registered.
    /// </summary>
    public static int CurrentMaskId
    {
        get {return currentMaskId;}
        set {
            currentMaskId=value;
            if(currentMaskId>8) {
                currentMaskId=8;
            }
            if(currentMaskId < 0) {
                currentMaskId  = 0 ;
            }
            if(instance.MaskIcon!=null) {
                
                instance.MaskIcon.texture = GetMaskDataById(currentMaskId).GetTextureByEmotion(MaskEmotions.Normal);
            }
        }
    }

    /// <summary>
    /// Stores the mask in the slot for its MaskId, replacing any earlier mask with that id; an id
    /// outside 0..8 makes the ArrayList indexer throw.
    /// </summary>
    public static void RegisterMask(MaskData mask)
    {
        EnsureMaskList();
        maskList[mask.MaskId] = mask;
    }

    protected static void EnsureMaskList()
    {
        if(maskList.Count==0) {
            for(int i=0;i < 9; i++) {
                maskList.Add(null);
            }
        }
    }
    
    public static void UnregisterMask(MaskData mask)
    {
        maskList[mask.MaskId] = null;
    }

    /// <summary>
    /// Returns null for an id out of range and for an empty slot; before any registration the list
    /// is empty, so every id gives null.
    /// </summary>
    public static MaskData GetMaskDataById(int id)
    {
        if(id >= 0 && id < maskList.Count) {
            return maskList[id] as MaskData;
        }
        return null;
    }

    /// <summary>
    /// Ids outside 0..8 are ignored, and the player keeps the mask it had.
    /// </summary>
    public static void AssignMask(TikiPlayer player,int maskId)
    {
        if(maskId>=0 && maskId < 9) {
            player.MaskId=maskId;
        }
    }

    /// <summary>
    /// Steps the selection by one and wraps: going forward, 8 + 1 = 9 fails the test and gives 0;
    /// going backward, 0 gives 8.
    /// </summary>
    public static int GetNextMask(bool reverse)
    {
        int change=(!reverse?1:-1);
        if(((currentMaskId+change) < 9) && (currentMaskId+change >=0)) {
            CurrentMaskId = currentMaskId + change;
        } else {
            CurrentMaskId =!reverse? 0 : 8;
        }

        return CurrentMaskId;
    }

    public static void SetMaskState(TikiPlayer player,MaskStates state)
    {
        // Outside active play and the end screen, a state change leaves the mask untouched.
        if((TikiGamePlayManager.Instance!=null && TikiGamePlayManager.Instance.IsPlaying) || EndScreenManager.IsEnd) {
            Transform maskTransform=null;
             float maskHeight;
             switch(state) {
                
                 case MaskStates.Idle:
                         // DoMaskSleeping never ends on its own, so every state stops it first.
                         instance.StopCoroutine("DoMaskSleeping");
                         maskTransform = player.Ball.Model.transform.Find("mask");

                         maskTransform.renderer.material.mainTexture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Normal);
                         // A mask under half the normal ball's mask scale counts as shrunk and
                         // sits at height 125, otherwise at 500; with MaskBallScale.x at 1, a mask
                         // at 0.3 goes to 125.
                         maskHeight = maskTransform.localScale.x < (instance.MaskBallScale.x/2) ? 125 : 500;
                         maskTransform.localPosition = new Vector3(maskTransform.localPosition.x, maskHeight, maskTransform.localPosition.z);

                         // Sets a fixed orientation, which undoes any spin such as the one in
                         // DoMaskFinishedGood.
                         maskTransform.transform.localEulerAngles = new Vector3(0, -180, 270);

                         if(player == GameManager.Instance.CurrentSession.CurrentPlayer && instance.MaskIcon!=null) {
                             if(instance.MaskIcon!=null) {
                                instance.MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Normal);
                             }
                         }
                     break;
                 case MaskStates.Sleeping:
                         instance.StopCoroutine("DoMaskSleeping");
                         instance.StartCoroutine("DoMaskSleeping",player);
                     break;
                 case MaskStates.Hit:
                     instance.StopCoroutine("DoMaskSleeping");
                    instance.StartCoroutine("DoMaskHit",player);
                     break;
                  case MaskStates.FinishedGood:
                     instance.StopCoroutine("DoMaskSleeping");
                    instance.StartCoroutine("DoMaskFinishedGood",player);
                     break;
                  case MaskStates.FinishedBad:
                     instance.StopCoroutine("DoMaskSleeping");
                    instance.StartCoroutine("DoMaskFinishedBad",player);
                     break;
                     case MaskStates.Happy:
                     instance.StopCoroutine("DoMaskSleeping");
                    instance.StartCoroutine("DoMaskHappy",player);
                     break;
                     case MaskStates.Sad:
                     instance.StopCoroutine("DoMaskSleeping");
                    instance.StartCoroutine("DoMaskSad",player);
                     break;
                  default:
                     break;

             }
             
        }
    }

    /// <summary>
    /// Shows the hit face and sound, pulses the mask for about half a second of frame time, then
    /// resets it unless the end screen is up.
    /// </summary>
    protected IEnumerator DoMaskHit(TikiPlayer player)
    {
        
        float val = 0;
         PlayMaskAudio(player, MaskSounds.Hit, false);
         player.Ball.Model.transform.Find("mask").renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Hit);
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Hit);
         }
         Transform billboard = player.Ball.Model.transform.Find("mask");
         
         // Also stops on any frame longer than 0.25 s, and the scale then stays where it is until
         // ResetMask snaps it back.
         while(val < 0.5f && Time.deltaTime < 0.25f) {
            val += Time.deltaTime;
            ScaleMask(player, billboard, val, 1,  billboard.localScale.x);
           
            yield return 0;
          }
          if(!EndScreenManager.IsEnd) {
            ResetMask(player);
         }
    }
    
    /// <summary>
    /// Smiles, sets BillboardMask.Running to false, then for about 0.5 s spins the mask 10 degrees
    /// per second about z and lifts it 2 units per second, roughly one unit in all, before
    /// finishing the hole.
    /// </summary>
    protected IEnumerator DoMaskFinishedGood(TikiPlayer player)
    {
        
        float val = 0;
         PlayMaskAudio(player, MaskSounds.Happy, false);
         player.Ball.Model.transform.Find("mask").renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Smile);
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Smile);
         }
         Transform billboard = player.Ball.Model.transform.Find("mask");
         BillboardMask bb = (BillboardMask)billboard.GetComponent(typeof(BillboardMask));
         bb.Running = false;
         while(val < 0.5f) {
            val += Time.deltaTime;
            billboard.Rotate(0,0, 10 * Time.deltaTime);
            billboard.position = new Vector3(billboard.position.x, billboard.position.y + (2 * Time.deltaTime), billboard.position.z);
           
            yield return 0;
          }
          TikiGamePlayManager.Instance.ContinueFinishHole(player);
    }

     /// <summary>
     /// Frowns and sinks the mask about one unit over 0.5 s without any sound, then finishes the
     /// hole.
     /// </summary>
     protected IEnumerator DoMaskFinishedBad(TikiPlayer player)
    {
        
        float val = 0;
         player.Ball.Model.transform.Find("mask").renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Frown);
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Frown);
         }
         Transform billboard = player.Ball.Model.transform.Find("mask");
         while(val < 0.5f) {
            val += Time.deltaTime;
            billboard.position = new Vector3(billboard.position.x, billboard.position.y - (2 * Time.deltaTime), billboard.position.z);
           
            yield return 0;
          }
          TikiGamePlayManager.Instance.ContinueFinishHole(player);
    }
     /// <summary>
     /// The sound plays only on the end screen; the texture is set only when the mask, its material
     /// and the smile texture all exist.
     /// </summary>
     protected IEnumerator DoMaskHappy(TikiPlayer player)
    {
        
        float val = 0;
        if(EndScreenManager.IsEnd) {
            PlayMaskAudio(player, MaskSounds.Happy, false);
        }
         
         Transform billboard = player.Ball.Model.transform.Find("mask");
         if(billboard!=null && billboard.renderer!=null && billboard.renderer.material!=null && MaskManager.GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Smile)!=null) {
            billboard.renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Smile);
         }
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Smile);
         }
            while(val < 0.5f) {
            val += Time.deltaTime;
            ScaleMask(player, billboard, val, 1,  billboard.localScale.x);
            
            
            yield return 0;
          }
          if(!EndScreenManager.IsEnd) {
            ResetMask(player);
         }
    }
     protected IEnumerator DoMaskSad(TikiPlayer player)
    {
        
        float val = 0;
         player.Ball.Model.transform.Find("mask").renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Frown);
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Frown);
         }
         Transform billboard = player.Ball.Model.transform.Find("mask");
         while(val < 0.5f) {
            val += Time.deltaTime;
            ScaleMask(player, billboard, val, 1,  billboard.localScale.x);
           
             yield return 0;
          }
          if(!EndScreenManager.IsEnd) {
            ResetMask(player);
         }
    }


    /// <summary>
    /// Runs until SetMaskState stops it by name, with the snore clip looping on the ball.
    /// </summary>
    protected IEnumerator DoMaskSleeping(TikiPlayer player)
    {
        
        float val = 0;
         PlayMaskAudio(player, MaskSounds.Snore, true);
         player.Ball.Model.transform.Find("mask").renderer.material.mainTexture =  GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Sleepy);
         if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.texture = GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Sleepy);
         }
         Transform billboard = player.Ball.Model.transform.Find("mask");
         while(true) {
            // At one eighth speed, val climbs from 0 to 0.5 in about 4 s and then wraps, so the
            // mask swells for 2 s and shrinks for 2 s; a weight of 0.05 keeps the change small.
            val += Time.deltaTime / 8;
            if(val > 0.5f) {
                val = 0;
            }
            ScaleMask(player, billboard, val, 0.05f,  billboard.localScale.x);
            yield return 0;
          }
    }

    /// <summary>
    /// Plays on the AudioSource of the ball's child named "ball" and replaces its clip; a missing
    /// clip leaves that source alone.
    /// </summary>
    public static void PlayMaskAudio(TikiPlayer player,MaskSounds sound, bool loop)
    {
        AudioClip clip = GetMaskDataById(player.MaskId).GetAudioByType(sound);
        
        if(clip!=null) {
            AudioSource source = (AudioSource)player.Ball.Model.transform.Find("ball").GetComponent(typeof(AudioSource));
            source.loop = loop;
            source.clip = clip;
            source.Play();
        }
    }
    
    /// <summary>
    /// Applies one frame's step: the mask and icon grow while time is at most 0.25 and shrink after
    /// that. With initialScale 2, weight 1 and a 0.02 s frame, each axis changes by 1.6*2*0.02 =
    /// 0.064.
    /// </summary>
    protected void ScaleMask(TikiPlayer player,Transform billboard,float time,float scaleWeight, float initialScale)
    {
     
        float calculatedScaleWeight = (Time.deltaTime * scaleWeight);
        float calculatedBallScale = (1.6f * initialScale) * calculatedScaleWeight;
        float calculatedIconScale = 0.06f*calculatedScaleWeight;
        float upscaler = time <=0.25 ? calculatedBallScale : -calculatedBallScale;
        float upscaleStatus = time <= 0.25 ? calculatedIconScale : -calculatedIconScale;
             billboard.localScale = new Vector3(billboard.localScale.x+upscaler,billboard.localScale.y+upscaler,billboard.localScale.z+upscaler);
        
        if(GameManager.Instance.CurrentSession!=null && player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.transform.localScale = new Vector3(MaskIcon.transform.localScale.x + upscaleStatus,MaskIcon.transform.localScale.y + upscaleStatus,MaskIcon.transform.localScale.z + upscaleStatus);
        }
    }
    
    protected void ResetMask(TikiPlayer player)
    {
        Transform billboard = player.Ball.Model.transform.Find("mask");
        // Each step is relative to that frame's scale, so growth and shrinkage need not cancel,
        // and this snaps the mask back. With MaskBallScale.x at 1, a mask at 0.3 (below a third)
        // gets 0.25; otherwise it gets 1.
        float ballMaskScaleFactor = (player.Ball.Model.transform.Find("mask").localScale.x < MaskBallScale.x/3 ? MaskBallScale.x/4 : MaskBallScale.x);
        billboard.localScale = new Vector3(ballMaskScaleFactor,ballMaskScaleFactor,ballMaskScaleFactor);
        if(player==GameManager.Instance.CurrentSession.CurrentPlayer && MaskIcon!=null) {
            MaskIcon.transform.localScale = MaskIconScale;
         }
         player.MaskState = MaskStates.Idle;
    }
}
