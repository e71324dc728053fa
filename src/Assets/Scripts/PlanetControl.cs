/*
 * Gives one spawned body its behaviour according to its bodyType, coordinating through shared
 * PlayerControl flags (launched, dead, won, lastDragged, deathMessage). Planets and black holes
 * pull the player each physics step. Planets and asteroids kill the player on contact, black holes
 * kill with their own sound, and nebulae add drag while the player is inside. Before launch,
 * planets and nebulae can be dragged within the screen. A crash counter tracks overlaps so a body
 * dropped on something snaps back to an earlier clear position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PlanetControl : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    private Vector3 deltaPos = Vector3.zero;
    public List<Sprite> images = new List<Sprite>();
    public enum bodyType { Planet, Blackhole, Nebula, Asteroid};
    private GameObject player;
    private float accel;
    public GameObject explosion;
    private bool slowing;
    private float radius;
    /// <summary>
    /// The last two positions recorded with no overlap; secondLastPos lags one drag step behind
    /// lastPos and is the snap-back point while moving.
    /// </summary>
    private Vector3 lastPos;
    private Vector3 secondLastPos;
    /// <summary>
    /// Counts current trigger overlaps with buttons, other bodies, the finish and the unlaunched
    /// player; OnDrag records positions only while it is 0.
    /// </summary>
    private int crash;
    private AudioSource secondAudio;
    private bool dragging;
    public bodyType type;

    void Start()
    {
        transform.SetParent(GameObject.Find("Planets").transform);
        player = GameObject.FindWithTag("Player");
        // The mean of x and y scale: a unit prefab put with factors 1.5 and 1 gets radius 1.25.
        radius = (transform.localScale.x + transform.localScale.y) / 2;
        if (GetComponents<AudioSource>().Length > 1)
        {
            secondAudio = GetComponents<AudioSource>()[1];
        }
        switch (type)
        {
            case (bodyType.Planet):
                // Planet pull grows with sphere volume: radius 1 gives about 4.19 times the
                // player's accel. Nebulae and asteroids keep accel at 0, and FixedUpdate applies
                // no pull for them.
                accel = player.GetComponent<PlayerControl>().accel * 4 / 3 * Mathf.PI * Mathf.Pow(radius, 3);
                GetComponent<SpriteRenderer>().sprite = images[Random.Range(0, images.Count)];
                transform.rotation = Quaternion.Euler(0, 0, Random.value * 360);
                // A random point on the unit sphere mapped into [0,1] per channel. Dim results get
                // 1/6 added, e.g. (0, 0.5, 0.5) averages 1/3 and becomes about (0.17, 0.67, 0.67).
                Vector3 col = Random.onUnitSphere;
                col *= 0.5f;
                col += Vector3.one / 2;
                if (((col.x + col.y + col.z) / 3) < (2F / 3))
                {
                    col += (Vector3.one / 6);
                }
                GetComponent<SpriteRenderer>().color = new Color(col.x, col.y, col.z, 1);
                break;
            case (bodyType.Blackhole):
                accel = player.GetComponent<PlayerControl>().accel * 100;
                break;
            default:
                break;
        }
        lastPos = transform.position;
        secondLastPos = transform.position;
    }

    void Update()
    {
        if (dragging && player.GetComponent<PlayerControl>().launched)
        {
            // After launch, a body still held in a drag is pinned at secondLastPos.
            transform.position = secondLastPos;
        }
    }

    void FixedUpdate()
    {
        // Player drag is 1 while this nebula holds the player; a nebula that is not slowing sets
        // it back to 0.
        if (slowing)
        {
            player.GetComponent<Rigidbody2D>().drag = 1;
        }
        else if (!slowing && type == bodyType.Nebula)
        {
            player.GetComponent<Rigidbody2D>().drag = 0;
        }

        if (type == bodyType.Blackhole || type == bodyType.Planet)
        {
            float distanceX = transform.position.x - player.transform.position.x;
            float distanceY = transform.position.y - player.transform.position.y;
            float distance = Vector2.Distance(transform.position, player.transform.position);
            if (!player.GetComponent<PlayerControl>().dead)
            {
                // The force points toward the body along the unit vector (distanceX,
                // distanceY)/distance, with magnitude radius*accel/distance². For example,
                // radius*accel of 8 at distance 2 gives a force of 2.
                player.GetComponent<Rigidbody2D>().AddForce(new Vector2((radius*accel) / Mathf.Pow(distance, 2) * (distanceX / distance), (radius * accel) / Mathf.Pow(distance, 2) * (distanceY / distance)));
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Overlaps that only matter for placement are counted here; contact with the player after
        // launch goes to the else branch instead.
        if (other.tag == "Buttons" || other.tag == "Planet" || other.tag == "Finish" || (other.tag == "Player" && !player.GetComponent<PlayerControl>().launched))
        {
            crash++;
        }
        else if (other.tag == "Player")
        {
            // Only a live, launched, not-yet-won player is affected. Planets and asteroids kill
            // with an explosion removed after 10 seconds. Black holes kill without one and play
            // the second AudioSource. Nebulae start slowing.
            if (!player.GetComponent<PlayerControl>().dead && player.GetComponent<PlayerControl>().launched && !player.GetComponent<PlayerControl>().won)
            {
                if (type == bodyType.Asteroid || type == bodyType.Planet)
                {
                    player.GetComponent<PlayerControl>().dead = true;
                    if (type != bodyType.Asteroid)
                    {
                        player.GetComponent<PlayerControl>().deathMessage = "You crashed into a " + type.ToString().ToLower();
                    }
                    else
                    {
                        player.GetComponent<PlayerControl>().deathMessage = "You crashed into an " + type.ToString().ToLower();
                    }
                    Destroy(Instantiate(explosion, player.transform.position, Quaternion.identity), 10f);
                }
                else if (type == bodyType.Blackhole)
                {
                    player.GetComponent<PlayerControl>().dead = true;
                    player.GetComponent<PlayerControl>().deathMessage = "You were sucked into a black hole";
                    secondAudio.Play();
                }
                else if (type == bodyType.Nebula)
                {
                    slowing = true;
                }
            }
            if (GameObject.Find("Explosion(Clone)") == null && player.GetComponent<PlayerControl>().dead && type != bodyType.Blackhole)
            {
                explosion.GetComponent<AudioSource>().Play();
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (!dragging)
        {
            if (other.tag == "Player" || other.tag == "Planet" || other.tag == "Finish")
            {
                if (!player.GetComponent<PlayerControl>().launched && player.GetComponent<PlayerControl>().lastDragged == this.gameObject)
                {
                    // Before launch, the body last dragged is pushed back to secondLastPos while
                    // it rests on something after the drag.
                    transform.position = secondLastPos;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && type == bodyType.Nebula && player.GetComponent<PlayerControl>().launched)
        {
            slowing = false;
        }
        else if (other.tag == "Buttons" || other.tag == "Planet" || other.tag == "Player" || other.tag == "Finish")
        {
            // Keeps crash from going below 0.
            if (crash > 0)
            {
                crash--;
            }
        }
    }

    public void onClick()
    {
        if (player.GetComponent<PlayerControl>().launched)
        {
            player.GetComponent<PlayerControl>().onClick();
        }
        else if (type == bodyType.Asteroid || type == bodyType.Blackhole)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Black holes and asteroids stay fixed, and no body moves once launched. deltaPos keeps
        // the grab offset so the body does not jump to the pointer.
        if (type == bodyType.Blackhole || type == bodyType.Asteroid || player.GetComponent<PlayerControl>().launched)
        {
            return;
        }
        player.GetComponent<PlayerControl>().lastDragged = this.gameObject;
        dragging = true;
        deltaPos = eventData.pointerCurrentRaycast.worldPosition - transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (type == bodyType.Blackhole || type == bodyType.Asteroid || player.GetComponent<PlayerControl>().launched)
        {
            return;
        }
        if (crash == 0)
        {
            secondLastPos = lastPos;
            lastPos = transform.position;
        }
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(eventData.pointerCurrentRaycast.worldPosition - deltaPos);
        // A move is dropped when the new position would fall outside the screen.
        if (screenPoint.x > 0 && screenPoint.x < Screen.width && screenPoint.y > 0 && screenPoint.y < Screen.height)
        {
            transform.position = eventData.pointerCurrentRaycast.worldPosition - deltaPos;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        // If the body is released while still overlapping, it returns to lastPos.
        if (crash > 0)
        {
            transform.position = lastPos;
        }
    }
}
