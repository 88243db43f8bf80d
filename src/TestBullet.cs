/*
 * Cycles through projectile prefabs with the arrow or A/D keys and fires the selected one from the
 * world origin toward each mouse click.
 */
using UnityEngine;

public class TestBullet : MonoBehaviour
{

    public GameObject[] projectiles; //to be used to store the effects you wish to trial
    public int currentProjectile = 0; //which effect you are using

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
            nextEffect();

        // Right arrow and D are checked separately, so pressing both in one frame steps twice; A
        // and left arrow share an else and step once.
        if (Input.GetKeyDown(KeyCode.D))
            nextEffect();

        if (Input.GetKeyDown(KeyCode.A))
            previousEffect();
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
            previousEffect();

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // The cast through Vector2 drops the z coordinate, so the target lies on the z = 0
            // plane.
            Vector3 vector = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var newHit = Instantiate(projectiles[currentProjectile], Vector3.zero, Quaternion.identity);
            newHit.transform.LookAt(vector);
            newHit.GetComponent<ProjectileScript>().impactNormal = vector;
            newHit.GetComponent<ProjectileScript>().Move(vector);
        }
    }

    public void nextEffect()
    {
        // Indexes wrap: with three prefabs, next from 2 goes to 0 and previous from 0 goes to 2.
        if (currentProjectile < (projectiles.Length - 1))
            currentProjectile++;
        else
            currentProjectile = 0;
    }

    public void previousEffect()
    {
        if (currentProjectile > 0)
            currentProjectile--;
        else
            currentProjectile = (projectiles.Length - 1);
    }
}
