/*
 * Collects gems. When the ball of an unfinished session player enters the trigger, it spawns the
 * effect, plays the pickup sound, credits the gems through AddGems and destroys the gem. AddGems
 * updates the score and the countdown to the next bonus. Each time FreeStrokeCount gems are
 * reached, it takes a stroke off a score above 1, fills the static bonus labels, plays a sound and
 * enables the bonus state.
 */
using UnityEngine;


public class GemPickup : MonoBehaviour {

    public Transform ParticleEffect;
    public int PickupAmount = 1;

    public static GUIText GemBonusValue;
    public static GUIText PlayerName;
    public static int FreeStrokeCount = 10;
    
    private string AudioEffectName = "Gem Pickup";
    

    private void OnTriggerEnter(Collider collider)
    {
        if (GameManager.Instance.CurrentSession != null) {
            foreach(TikiPlayer player in GameManager.Instance.CurrentSession.Players) {
                if(collider.gameObject==player.Ball.Model && !player.Finished) {
                    Instantiate(ParticleEffect,transform.position,transform.rotation);
                    AudioEntry entry = AudioManager.GetAudioEntryByName(AudioEffectName);
                    if(entry!=null && entry.Source!=null) {
                        entry.Source.Play();
                    }

                    AddGems(player,PickupAmount);
                    Destroy(gameObject);
                    // Stops after the first matching player, because this gem is already being
                    // destroyed.
                    break;
                }
            }
        }
        
    }

    public static void AddGems(TikiPlayer player, int amount)
    {
        TikiScore score = (TikiScore)player.CurrentScore;

        score.Gems += amount;

        player.TotalGems += amount;
        player.GemsToGo -= amount;
        bool showGemState = false;
        if(player.GemsToGo <= 0) {
            // Carries any overshoot into the next countdown: with FreeStrokeCount at 10, a pickup
            // of 3 at GemsToGo 1 gives -2, which becomes 8.
            player.GemsToGo = GemPickup.FreeStrokeCount+player.GemsToGo;
            int strokes = 0;
            // A score of 1 is never lowered, so strokes stays 0, yet the label, sound and bonus
            // state still appear.
            if(score.Value > 1) {
                strokes = -1;
                showGemState = true;
                score.Value += strokes;
                score.StrokesOff += strokes;
            }

            if(PlayerName != null) {
                PlayerName.text = player.Name;
            }

            if(GemBonusValue != null) {
                GemBonusValue.text = "Strokes: " + strokes;
             }

            AudioEntry entry = AudioManager.GetAudioEntryByName("Gem Bonus");
            if(entry!=null && entry.Source!=null) {
                entry.Source.Play();
            }
            StateManager.EnableState("Gem Bonus");
        }
        if(TikiGamePlayManager.Instance != null) {
            if(showGemState || player == GameManager.Instance.CurrentSession.CurrentPlayer) {
                TikiGamePlayManager.Instance.RefreshPlayerScore(player);
            }
        }
    }
}
