/*
 * Tracks a turret's ammo and fire cooldown. Fire spends ammo, marks the turret not ready and
 * starts DelayFire, which calls SetReady after Delay; Reload refills AmmoCount and rebuilds one
 * indicator object per round. Update tints every renderer under the great-grandparent with the
 * active or inactive colors and grows the turret's x and z scale back to StoredScale over the
 * cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class turret: MonoBehaviour
{
public int Ammo = 15;
public float Delay = 1f;

public bool ReadyToFire = true;

public GameObject ammoIndicatorPrefab;

private int AmmoCount;
private List<GameObject> ListIndicators = new List<GameObject>();

private Renderer[] myRenderers;
private float StartTime;
private Vector3 StoredScale;

public Color ActiveColorA;
public Color ActiveColorB;
public Color ActiveColorC;
public Color InactiveColorA;
public Color InactiveColorB;
public Color InactiveColorC;

void Start()
{
    // Requires at least three parent levels above this object.
    myRenderers = gameObject.transform.parent.transform.parent.transform.parent.GetComponentsInChildren<Renderer>();

    Ammo = GM.instance.Ammo;
    Delay = GM.instance.FireDelay;
    // Starting at -Delay means the grow animation is already complete on the first frame.
    StartTime = (0f-Delay);
    StoredScale = new Vector3(1.2f, 1.2f, 1.2f);

    Reload();
    
}

void Update()
{
    if (ReadyToFire)
    {
        foreach(Renderer tar in myRenderers)
        {
            // Renderer.material gives each renderer its own material instance, so the colors are
            // set per object.
            tar.material.SetColor("_bLayerColorA", ActiveColorA);
            tar.material.SetColor("_bLayerColorB", ActiveColorB);
            tar.material.SetColor("_bLayerColorC", ActiveColorC);
        }
    }
    else
    {
        foreach (Renderer tar in myRenderers)
        {
            tar.material.SetColor("_bLayerColorA", InactiveColorA);
            tar.material.SetColor("_bLayerColorB", InactiveColorB);
            tar.material.SetColor("_bLayerColorC", InactiveColorC);
        }
    }
    
    if (Time.time < (StartTime + Delay))
    {
        // With Delay 1, half a second after firing the x and z scale is 1.2 * 0.5 = 0.6, while y
        // stays 1.
        float newScale = StoredScale.x * ((Time.time - StartTime) / Delay);
        gameObject.transform.localScale = new Vector3(newScale, 1f, newScale);
    }
    else
    {
        gameObject.transform.localScale = StoredScale;
    }
}

public void Fire()
{
    if (AmmoCount > 0)
    {
        // On level 0, firing spends no ammo and removes no indicator.
        if (GM.instance.level != 0)
        {
            // The indicator for the highest remaining round is removed first.
            Destroy(ListIndicators[AmmoCount - 1]);
            AmmoCount--;
        }
        ReadyToFire = false;
        StartCoroutine(DelayFire());
        StartTime = Time.time;
    }
}

public void Reload()
{
    ReadyToFire = true;
    AmmoCount = Ammo;

    foreach (GameObject tar in ListIndicators)
    {
        Destroy(tar);
    }    

    ListIndicators = new List<GameObject>();

    for (int i = 0; i < Ammo; i++)
    {
        // Each indicator sits 0.1 further along x and 0.05 further along z than the one before,
        // 0.5 above the turret.
        Vector3 newIndicatorPos = transform.position + new Vector3(i*0.1f, 0.5f, i*0.05f);
        ListIndicators.Add(Instantiate(ammoIndicatorPrefab, newIndicatorPos, transform.rotation));
    }
}

IEnumerator DelayFire()
{
    yield return new WaitForSeconds(Delay);
    SetReady();
}

public void SetReady()
{
    // With no ammo left, the turret stays not ready until Reload.
    if (AmmoCount >= 1)
    {
        ReadyToFire = true;
    }
}
}
