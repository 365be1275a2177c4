/*
 * Runs one asteroid: when it hits an object tagged "Terrain" it splits into small fragments,
 * explodes through an ExplosionScript, or just falls, and it plays a sound to match. Start rolls
 * the explode and divide flags at random, caches the Rigidbody and limits the asteroid's life to
 * 30 seconds. Divide creates fragments from the same prefab and sets their flags, ForceTime and
 * direction right after Instantiate, before their Start runs. This means fragments never divide
 * again and stay silent. Update then pushes each body along direction until ForceTime runs out.
 */
using UnityEngine;
using System;

[Serializable]
public class AsteroidScript : MonoBehaviour {

    public GameObject asteroid;

    public GameObject fire;

    public GameObject explosion;
    public ParticleSystem explosionPS;
    public AudioClip explosionClip;

    public AudioClip divideClip;
    public AudioClip fallClip;

    public Transform hitDecal;

    private bool _canExplode;
    /// <summary>
    /// Starts true so Start can roll it, but a false set through setCanBeDivided before Start stays
    /// false, because Start only re-rolls when the flag is true.
    /// </summary>
    private bool _canBeDivided = true;


    private bool _canPlaySound = true;

    private bool alreadyDivided = false;

    private Rigidbody _rigidbody;

    public Vector3 direction;

    public float ForceTime = 0;

    public float ExplosionDuration;

    private GameObject clone;

    private ParticleSystem clonePS;

    public virtual void Start() {

        alreadyDivided = false;
        
        // The integer Random.Range excludes its maximum, so (0, 2) gives 0 or 1, a 50% chance.
        if (UnityEngine.Random.Range(0, 2) == 1)
            _canExplode = true;
        else
            _canExplode = false;


        if (_canBeDivided)
            if (UnityEngine.Random.Range(0, 2) == 1)
               _canBeDivided = true;
            else
               _canBeDivided = false;

        _rigidbody = (Rigidbody)this.GetComponent(typeof(Rigidbody));

        // This lifetime limit applies even if the asteroid never touches terrain.
        Destroy(this.gameObject, 30f);
    }

    private void PlaySound() {

        if (_canPlaySound) {

            if (_canBeDivided)
                AudioSource.PlayClipAtPoint(divideClip, transform.position);
            else if (_canExplode)
                AudioSource.PlayClipAtPoint(explosionClip, transform.position);
            else
                AudioSource.PlayClipAtPoint(fallClip, transform.position);
        }

    }

    private void Explode() {

        clone = Instantiate(explosion, this.transform.position, Quaternion.identity) as GameObject;

        ((ExplosionScript) clone.GetComponent(typeof(ExplosionScript))).setDamage(100);
        ((ExplosionScript) clone.GetComponent(typeof(ExplosionScript))).setExplosionRadius(3f);
        ((ExplosionScript) clone.GetComponent(typeof(ExplosionScript))).setCanDamagePlayer(false);

        // The damage object lives for ExplosionDuration seconds, while the particle copy below is
        // removed after its own duration.
        Destroy(clone, ExplosionDuration);

        clonePS = Instantiate(explosionPS, this.transform.position, explosionPS.transform.rotation) as ParticleSystem;

        clonePS.Play();

        Destroy(clonePS.gameObject, clonePS.duration);

        Destroy(this.gameObject);
    }


    private void Divide() {


        alreadyDivided = true;

        GameObject clone = null;

        // The upper bound is excluded, so this gives 2 to 11 fragments.
        int randomipoints = UnityEngine.Random.Range(2, 12);

        for(int i = 0; i < randomipoints; i++)
        {

            // Each fragment starts one unit above the asteroid, within ±1 on x and z, at 0.4
            // scale, and gets 1.5 seconds of force with an upward part of 10 to 30.
            clone = Instantiate(asteroid, this.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), 1, UnityEngine.Random.Range(-1f, 1f)), Quaternion.identity) as GameObject;

            ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

            ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).setCanBeDivided(false);
            ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).setCanPlaySound(false);
            ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).ForceTime = 1.5f;
            ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).setDirection(new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(10f, 30f), UnityEngine.Random.Range(-20f, 20f)));
        }
    }

    public void setCanPlaySound(bool canPlaySound) {
        _canPlaySound = canPlaySound;
    }

    public void setCanBeDivided(bool canBeDivided) {
        _canBeDivided = canBeDivided;
    }

    public void setCanExplode(bool canExplode) {
        _canExplode = canExplode;
    }

    public void setDirection(Vector3 v) {
        direction = v;
    }

    public void setForceTime(float t) {
        ForceTime = t;
    }

    private void MakeDecal() {

        Transform clone = null;

        var hitposition = transform.position;
        // The decal height is fixed at 0.02 whatever the asteroid's own height is.
        hitposition.y = 0.02f;

        clone = Instantiate(hitDecal, hitposition, hitDecal.rotation);

        Destroy(clone.gameObject, 30);

    }

    public virtual void OnCollisionEnter(Collision other) {

        if (other.gameObject.tag == "Terrain") {

            // Dividing takes priority over exploding when both flags are set.
            if (_canBeDivided && !alreadyDivided) {
                Divide();
                PlaySound();

                // A one-in-four chance, since Range(0, 4) yields 0 to 3.
                if (UnityEngine.Random.Range(0, 4) == 1)
                    MakeDecal();

                Destroy(this.gameObject);
            }
            else if (_canExplode) {
                Explode();
                PlaySound();

                if (UnityEngine.Random.Range(0, 4) == 1)
                    MakeDecal();

                Destroy(this.gameObject);
            }

            if (!_canExplode && !_canBeDivided)
                PlaySound();

            // An asteroid that neither divided nor exploded stays for five seconds after touching
            // terrain.
            Destroy(this.gameObject, 5);
        }

    }

    // Update is called once per frame
    public virtual void Update() {

        // Force is added every frame while ForceTime is positive, so a fragment is pushed for
        // about 1.5 seconds.
        if (ForceTime > 0)
        {
            ForceTime -= Time.deltaTime;
            _rigidbody.AddForce(direction);
        }
    }
}
