/*
 * Scales the player avatar's vitality and health by a multiplier that is saved in MelonPreferences
 * and set from a BoneMenu slider. OnUpdate checks every frame for a new avatar or a changed
 * multiplier, caches the avatar's base vitality, then calls ApplyMultiplier. The slider callback
 * saves the value and applies it at once. The three instance fields carry state between frames to
 * detect these changes.
 */
using MelonLoader;
using BoneLib;
using BoneLib.BoneMenu;
using UnityEngine;
using System;
using Il2CppSLZ.Marrow;

[assembly: MelonInfo(typeof(hpbooster.Main), "HP Booster", "1.0.0", null)]

namespace hpbooster
{
    public class Main : MelonMod
    {
        /// <summary>
        /// Starts at -1 so that the first frame with an avatar counts as a change and triggers an
        /// apply.
        /// </summary>
        private float lastMultiplier = -1f;
        /// <summary>
        /// Zero means no avatar is loaded, so any real avatar's hash differs from it.
        /// </summary>
        private int lastAvatarHash = 0;
        /// <summary>
        /// Unscaled vitality of the current avatar, so that scaling always starts from the base
        /// value rather than compounding on earlier results.
        /// </summary>
        private float originalVitality = 1.0f;

        public static float healthMultiplier = 2.0f;
        private static MelonPreferences_Category prefsCategory;
        private static MelonPreferences_Entry<float> prefsMultiplier;

        public override void OnInitializeMelon()
        {
            // Initialize MelonPreferences to save settings permanently
            prefsCategory = MelonPreferences.CreateCategory("HPBooster", "HP Booster Settings");
            prefsMultiplier = prefsCategory.CreateEntry("HealthMultiplier", 2.0f, "Health Multiplier");
            
            healthMultiplier = prefsMultiplier.Value;

            MelonLogger.Msg("HP Booster (Smart Vitality Engine) loaded successfully!");

            // Create BoneMenu
            Page rootPage = Page.Root.CreatePage("HP Booster", Color.red);
            // Slider starts at the saved value and moves in steps of 0.5 between 1 and 20.
            rootPage.CreateFloat("Health Multiplier", Color.white, healthMultiplier, 0.5f, 1.0f, 20.0f, (val) => {
                healthMultiplier = val;
                // Save to prefs immediately
                prefsMultiplier.Value = val;
                prefsCategory.SaveToFile();
                
                MelonLogger.Msg($"Health multiplier set to: {val}x");
                // ApplyMultiplier records lastMultiplier, so OnUpdate sees no change on the next
                // frame and does not apply the value again.
                ApplyMultiplier();
            });
        }

        public override void OnUpdate()
        {
            try
            {
                RigManager rig = Player.RigManager;
                if (rig != null && rig.avatar != null)
                {
                    // Detect if avatar changed
                    int currentHash = rig.avatar.GetHashCode();
                    if (currentHash != lastAvatarHash || healthMultiplier != lastMultiplier)
                    {
                        lastAvatarHash = currentHash;
                        
                        // On new avatar, the game stats were overwritten. 
                        // We ALWAYS cache the new avatar's base vitality.
                        originalVitality = rig.avatar._vitality;

                        ApplyMultiplier();
                    }
                }
                else
                {
                    // Clearing the hash makes the next avatar that appears get its vitality cached
                    // and scaled.
                    lastAvatarHash = 0; 
                }
            }
            catch (Exception)
            {
                // Silently ignore errors while its loading
            }
        }

        /// <summary>
        /// For example, a base vitality of 1.2 at 2x gives vitality 2.4, a maximum health of 240
        /// and a full refill to 240.
        /// </summary>
        private void ApplyMultiplier()
        {
            try
            {
                RigManager rig = Player.RigManager;
                if (rig != null && rig.avatar != null && rig.health != null)
                {
                    // 1. Scale Vitality (defense/multiplier for HP)
                    rig.avatar._vitality = originalVitality * healthMultiplier;
                    
                    // 2. Scale Max Health
                    rig.health.max_Health = 100f * rig.avatar._vitality;
                    
                    // 3. Set current health to max health (proper health bar filling!)
                    rig.health.curr_Health = rig.health.max_Health;
                    
                    lastMultiplier = healthMultiplier;
                    
                    MelonLogger.Msg($"Applied {healthMultiplier}x vitality. Current vitality: {rig.avatar._vitality}");
                }
            }
            catch (Exception ex)
            {
                MelonLogger.Error($"Error applying vitality: {ex.Message}");
            }
        }
    }
}
