/*
 * Sets the attached tk2dSprite to a randomly chosen name from the inspector list whenever the
 * object starts or is re-enabled.
 */
using System;
using UnityEngine;

// Change the weapon sprite in course of play

public class SpriteRandomizerScript : MonoBehaviour {
    public string[] imageSpriteNames;
    tk2dSprite sprite;

    void Awake() {
        sprite = GetComponent<tk2dSprite>();
    }

	void Start () {
        if (imageSpriteNames.Length == 0) {
            Debug.LogError("imageSpriteNames for WeaponSprite not set!");
            return;
        }

        // The integer overload excludes the upper bound, so the index stays within 0 to Length-1.
        int rand = UnityEngine.Random.Range(0, imageSpriteNames.Length);
        sprite.SetSprite(imageSpriteNames[rand]);
    }

    public void OnEnable() {
        this.Start();
    }
}
