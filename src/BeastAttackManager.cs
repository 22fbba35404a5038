/*
 * Melee attacker for a beast that detonates when it reaches a player. A Player entering its
 * trigger becomes the target and turns attacking on. Each frame a cooldown counts down, and when
 * it reaches zero the beast sends randomized damage to the target over the network, shows its
 * explosion, hides its mesh and sends 1000 damage to itself. Outside Survival mode, a change of
 * difficulty rescales damage and kill price.
 */
using System;
using UnityEngine;

public class BeastAttackManager : MonoBehaviour {

    public GameObject explosionPS;
    public GameObject target;
    public float fireRange = 30f; // in Meters
    public float meleeDamage = 25f;
    public float attackFreq = 0.3f; // in Sec

    bool canMeleeAttack;
    float cooldown;

    SettingsManager settings;
    SettingsManager.DifficLevels currentDifficulty;
    NetworkManager.GameModes gameMode;

    void Start() {
        gameMode = GameObject.FindGameObjectWithTag("Scripts").GetComponent<NetworkManager>().gameMode;
        settings = GameObject.FindGameObjectWithTag("Scripts").GetComponent<SettingsManager>();
    }

    void Update() {
        if (currentDifficulty != settings.difficulty && gameMode != NetworkManager.GameModes.Survival) {
            ChangeDifficulty();
        }
        
        cooldown -= Time.deltaTime;

        if (canMeleeAttack) {
            MeleeAttack(target);
        }
    }

    /// <summary>
    /// Runs only when the settings level differs from the one last applied, so each scaling happens
    /// once per change: Easy turns 25 damage into 7.5 and halves killPrice, while any other level
    /// divides damage by 0.3 and doubles killPrice.
    /// </summary>
    void ChangeDifficulty() {
        if (settings.difficulty == SettingsManager.DifficLevels.Easy) {
            currentDifficulty = SettingsManager.DifficLevels.Easy;
            meleeDamage *= 0.3f;
            GetComponent<Health>().killPrice /= 2;
        }
        else {
            currentDifficulty = SettingsManager.DifficLevels.Hardcore;
            meleeDamage /= 0.3f;
            GetComponent<Health>().killPrice *= 2;
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            canMeleeAttack = true;
            target = other.gameObject;
        }   
    }

    void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            canMeleeAttack = false;
        }
    }

    void MeleeAttack(GameObject target) {
        if (cooldown > 0) {
            return;
        }

        if (target.GetComponent<Health>().hitPoints > 0) {
            // Damage is drawn between 70% and 130% of meleeDamage, so 17.5 to 32.5 for 25.
            target.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, UnityEngine.Random.Range(meleeDamage*0.7f, meleeDamage*1.3f));
            explosionPS.SetActive(true);
            GetComponent<SelfDestruct>().selfDestructTime = 2;
            GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
            GetComponentInChildren<SkinnedMeshRenderer>().gameObject.GetComponent<BoxCollider>().isTrigger = true;
            GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, 1000f);
        }
        
        cooldown = attackFreq;
    }
}
