/*
 * Raises the player's maximum health to 100 times a chosen multiplier and holds it there, with a
 * BoneMenu page to turn the boost on or off and pick the multiplier. The menu callbacks and
 * presets write the shared enabled and multiplier fields and apply the change at once. While
 * enabled, OnUpdate reapplies the boost once a second. Turning it off restores a 100 maximum.
 */
using System;
using MelonLoader;
using BoneLib;
using BoneLib.BoneMenu;
using UnityEngine;
using Il2CppSLZ.Marrow;

[assembly: MelonInfo(typeof(HpBooster.Main), "HpBooster", "1.1.0", null)]

namespace HpBooster
{
    public class Main : MelonMod
    {
        private bool _isEnabled = true;
        private float _hpMultiplier = 5f; // Default 5x (500 HP)
        /// <summary>
        /// Seconds of frame time gathered since the last reapplication in OnUpdate.
        /// </summary>
        private float _updateTimer = 0f;
        private FloatElement _multiplierElement;

        public override void OnInitializeMelon()
        {
            SetupBoneMenu();
            LoggerInstance.Msg("HpBooster v1.1.0 initialized successfully!");
        }

        private void SetupBoneMenu()
        {
            Page page = Page.Root.CreatePage("HpBooster", Color.red);
            
            // Applies or resets straight away instead of waiting for the next timed reapplication.
            page.CreateBool("Enabled", Color.white, _isEnabled, (val) => {
                _isEnabled = val;
                if (_isEnabled) {
                    ApplyHealthBoost();
                } else {
                    ResetHealth();
                }
            });

            // Slider runs from 1 to 100 in steps of 0.5; the element is kept so presets can move
            // it.
            _multiplierElement = page.CreateFloat("Multiplier", Color.white, _hpMultiplier, 0.5f, 1f, 100f, (val) => {
                _hpMultiplier = val;
                if (_isEnabled) {
                    ApplyHealthBoost();
                }
            });

            page.CreateFunction("Preset: 1x", Color.white, () => SetMultiplier(1f));
            page.CreateFunction("Preset: 5x", Color.green, () => SetMultiplier(5f));
            page.CreateFunction("Preset: 20x", Color.cyan, () => SetMultiplier(20f));
            page.CreateFunction("Preset: 50x", Color.yellow, () => SetMultiplier(50f));
            page.CreateFunction("Preset: 100x", Color.red, () => SetMultiplier(100f));
        }

        private void SetMultiplier(float multiplier)
        {
            _hpMultiplier = multiplier;
            if (_multiplierElement != null)
            {
                // Keeps the slider's shown value matching the preset just chosen.
                _multiplierElement.Value = multiplier;
            }
            if (_isEnabled)
            {
                ApplyHealthBoost();
            }
        }

        public override void OnUpdate()
        {
            if (!_isEnabled) return;

            // Reapply once per second to avoid overhead.
            _updateTimer += Time.deltaTime;
            if (_updateTimer >= 1.0f)
            {
                // Set to zero rather than reduced by one, so time past the second is dropped.
                _updateTimer = 0f;
                ApplyHealthBoost();
            }
        }

        private void ApplyHealthBoost()
        {
            try
            {
                if (Player.RigManager != null)
                {
                    Health health = Player.RigManager.health;
                    if (health != null)
                    {
                        float targetMax = 100f * _hpMultiplier;
                        // Health is written only when the maximum differs from the target. With
                        // multiplier 5 and a maximum of 100, the maximum becomes 500 and 80
                        // current health is raised to 500. Later timed calls find 500 already set
                        // and change nothing, so damage is not healed back each second.
                        if (health.max_Health != targetMax)
                        {
                            health.max_Health = targetMax;
                            // Current health is only ever raised here: going from 20x to 5x leaves
                            // 2000 current health above the new 500 maximum.
                            if (health.curr_Health < targetMax)
                            {
                                health.curr_Health = targetMax; // Heal the player
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Silently ignore rig access issues
            }
        }

        private void ResetHealth()
        {
            try
            {
                if (Player.RigManager != null)
                {
                    Health health = Player.RigManager.health;
                    if (health != null)
                    {
                        // Health at or below 100 keeps its current value; only amounts above 100
                        // are cut down.
                        health.max_Health = 100f;
                        if (health.curr_Health > 100f)
                        {
                            health.curr_Health = 100f;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
