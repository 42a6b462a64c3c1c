/*
 * Draws a three-strand wavy beam from the weapon toward whatever the touch ray hits, with
 * particles and a looping sound while the touch lasts. Start sizes each strand's node array and
 * LineRenderer to its node count and zeroes every node. In TouchAction, a Began touch resets the
 * nodes, shows both particle systems and starts the loop sound. Each Moved touch raycasts and, on
 * a hit, advances three oscillating amplitude factors and rebuilds all three strands along the
 * local y axis. Ended hides the particles and lets the sound finish, while node and amplitude
 * state carry over so each update eases from the previous shape.
 */
using UnityEngine;

public class GhostBusterGunWeaponManager : GunWeaponManager
{
    public LineRenderer mainlr;
    /// <summary>
    /// Must be at least 2, because node spacing divides by one less than this count; a count of 1
    /// gives a zero divisor and an infinite or undefined spacing.
    /// </summary>
    public int mainNodeCount;
    /// <summary>
    /// Needs at least four entries: entry 0 scales the first quarter of the strand, 1 the second, 2
    /// the third and 3 the last quarter including the far end.
    /// </summary>
    public float[] mainAmp;
    /// <summary>
    /// Added to or taken from the amplitude factor on each Moved touch that hits something; with
    /// 0.1, one swing from 0 to 1 takes about ten such touches.
    /// </summary>
    public float mainAmpStep = 0.1f;
    /// <summary>
    /// Number of full sine periods along the strand; a value of 2 puts a zero crossing at every
    /// quarter of its length.
    /// </summary>
    public float mainCycles = 2;

    private Vector3[] mainNodes;
    /// <summary>
    /// Direction of the amplitude factor's swing; it flips once the factor's magnitude reaches 1,
    /// so the factor sweeps between about -1 and 1.
    /// </summary>
    private bool mainAmpUp = true;
    private float mainAmpPercent = 0;

    public LineRenderer secondlr;
    public int secondNodeCount;
    public float[] secondAmp;
    public float secondAmpStep = 0.1f;
    public float secondCycles = 2;

    private Vector3[] secondNodes;
    private bool secondAmpUp = true;
    private float secondAmpPercent = 0;

    public LineRenderer thirdlr;
    public int thirdNodeCount;
    public float[] thirdAmp;
    public float thirdAmpStep = 0.1f;
    public float thirdCycles = 2;

    private Vector3[] thirdNodes;
    /// <summary>
    /// Starts false, unlike the other two strands, so this amplitude falls while theirs rise and
    /// the strands stay out of step.
    /// </summary>
    private bool thirdAmpUp = false;
    private float thirdAmpPercent = 0;

    public ParticleSystem basePS, hitPS;
    public AudioClip loopSound;
    /// <summary>
    /// Source returned by the audio controller for the current loop, kept so later touches can turn
    /// off its looping.
    /// </summary>
    AudioSource shotSound;

    // Use this for initialization
    public void Start()
    {
        // Arrays and vertex counts must be sized here before any TouchAction, which indexes both
        // up to the node counts.
        mainNodes = new Vector3[mainNodeCount];
        secondNodes = new Vector3[secondNodeCount];
        thirdNodes = new Vector3[thirdNodeCount];
        mainlr.SetVertexCount(mainNodeCount);
        secondlr.SetVertexCount(secondNodeCount);
        thirdlr.SetVertexCount(thirdNodeCount);
        for (int loop = 0; loop < mainNodeCount; loop++)
        {
            mainNodes[loop] =
                Vector3.zero;
            mainlr.SetPosition(loop, mainNodes[loop]);
        }
        for (int loop = 0; loop < secondNodeCount; loop++)
        {
            secondNodes[loop] =
                Vector3.zero;
            secondlr.SetPosition(loop, secondNodes[loop]);
        }
        for (int loop = 0; loop < thirdNodeCount; loop++)
        {
            thirdNodes[loop] =
                Vector3.zero;
            thirdlr.SetPosition(loop, thirdNodes[loop]);
        }
    }

    public override void TouchAction(
            TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        base.TouchAction(touchedObject, touchIndex, touchType, position);
        if (touchType == TouchType.Began)
        {
            // Collapse every strand to the origin so a new beam grows out from the weapon instead
            // of starting from the previous touch's shape.
            for (int loop = 0; loop < mainNodeCount; loop++)
            {
                mainNodes[loop] =
                    Vector3.zero;
                mainlr.SetPosition(loop, mainNodes[loop]);
            }
            for (int loop = 0; loop < secondNodeCount; loop++)
            {
                secondNodes[loop] =
                    Vector3.zero;
                secondlr.SetPosition(loop, secondNodes[loop]);
            }
            for (int loop = 0; loop < thirdNodeCount; loop++)
            {
                thirdNodes[loop] =
                    Vector3.zero;
                thirdlr.SetPosition(loop, thirdNodes[loop]);
            }
            basePS.gameObject.SetActive(true);
            hitPS.gameObject.SetActive(true);
            // Turn off looping on any sound left from an earlier touch so it ends on its own
            // instead of playing on under the new one.
            if (shotSound != null)
            {
                shotSound.loop = false;
            }
            shotSound = AudioController.instance.PlaySound(loopSound, gameObject, 1);
            shotSound.loop = true;
        }
        else if (touchType == TouchType.Moved)
        {
            // Moving the touch point to the recoil origin's depth keeps the ray in that plane,
            // aimed from the touch toward the recoil origin and tested against the Wall and
            // BodyPart layers out to 20 units.
            Vector3 recPos = position;
            recPos.z = recoilOrigin.z;
            Vector3 direction = recoilOrigin - recPos;
            LayerMask mask = (1 << LayerMask.NameToLayer("Wall"))
                | (1 << LayerMask.NameToLayer("BodyPart"));
            RaycastHit hit;
            // On a miss nothing is updated, so the beam keeps its last shape and the amplitudes
            // pause.
            if (Physics.Raycast(recPos, direction, out hit, 20f, mask))
            {
                // One unit is taken off so the beam stops short of the hit point; a hit within one
                // unit gives a beam of length zero.
                float distance = Mathf.Max(Vector2.Distance(hit.point, transform.position) - 1, 0);
                // The distance above compares only x and y. Each amplitude factor then moves one
                // step in its current direction and reverses once its magnitude reaches 1;
                // starting at 0 with step 0.1 it climbs to about 1, falls to about -1, and
                // repeats.
                if (mainAmpUp)
                {
                    mainAmpPercent += mainAmpStep;
                }
                else
                {
                    mainAmpPercent -= mainAmpStep;
                }
                if (Mathf.Abs(mainAmpPercent) >= 1)
                {
                    mainAmpUp = !mainAmpUp;
                }
                if (secondAmpUp)
                {
                    secondAmpPercent += secondAmpStep;
                }
                else
                {
                    secondAmpPercent -= secondAmpStep;
                }
                if (Mathf.Abs(secondAmpPercent) >= 1)
                {
                    secondAmpUp = !secondAmpUp;
                }
                if (thirdAmpUp)
                {
                    thirdAmpPercent += thirdAmpStep;
                }
                else
                {
                    thirdAmpPercent -= thirdAmpStep;
                }
                if (Mathf.Abs(thirdAmpPercent) >= 1)
                {
                    thirdAmpUp = !thirdAmpUp;
                }

                // Nodes are laid out along local y from 0 to distance, with x from a sine wave.
                // With 9 nodes and 2 cycles, node 1 has percent 0.125 and angle 0.125 × 2 × 360 =
                // 90°, so sine is 1 and its target x is mainAmp[0] × mainAmpPercent; node 2 at
                // 180° has a target x near 0.
                Vector3 newPosition = Vector3.zero;
                float step = distance / (mainNodeCount - 1);
                // Calculate the waypoints
                for (int loop = 0; loop < mainNodeCount; loop++)
                {
                    newPosition.y =
                        step * loop;
                    float percent = (float)loop / (mainNodeCount - 1);
                    float sine = Mathf.Sin(Mathf.Deg2Rad * (percent * mainCycles * 360));
                    // The quarter of the strand the node falls in picks the amplitude entry; the
                    // last node, at percent 1, uses entry 3.
                    if (percent < 0.25f)
                    {
                        newPosition.x = sine * mainAmp[0] * mainAmpPercent;
                    }
                    else if (percent < 0.5f)
                    {
                        newPosition.x = sine * mainAmp[1] * mainAmpPercent;
                    }
                    else if (percent < 0.75f)
                    {
                        newPosition.x = sine * mainAmp[2] * mainAmpPercent;
                    }
                    else
                    {
                        newPosition.x = sine * mainAmp[3] * mainAmpPercent;
                    }
                    // Easing x and y 10% of the way toward the target on each touch smooths the
                    // motion; z is always 0.
                    Vector3 pos = new Vector3(Mathf.Lerp(mainNodes[loop].x, newPosition.x, 0.1f),
                         Mathf.Lerp(mainNodes[loop].y, newPosition.y, 0.1f),
                         newPosition.z);
                    mainNodes[loop] =
                        pos;
                    mainlr.SetPosition(loop, mainNodes[loop]);
                }

                newPosition = Vector3.zero;
                step = distance / (secondNodeCount - 1);
                // Calculate the waypoints
                for (int loop = 0; loop < secondNodeCount; loop++)
                {
                    newPosition.y =
                        step * loop;
                    float percent = (float)loop / (secondNodeCount - 1);
                    float sine = Mathf.Sin(Mathf.Deg2Rad * (percent * secondCycles * 360));
                    if (percent < 0.25f)
                    {
                        newPosition.x = sine * secondAmp[0] * secondAmpPercent;
                    }
                    else if (percent < 0.5f)
                    {
                        newPosition.x = sine * secondAmp[1] * secondAmpPercent;
                    }
                    else if (percent < 0.75f)
                    {
                        newPosition.x = sine * secondAmp[2] * secondAmpPercent;
                    }
                    else
                    {
                        newPosition.x = sine * secondAmp[3] * secondAmpPercent;
                    }
                    // Node 0 skips the jitter, so with sine 0 and target y 0 it stays anchored at
                    // the weapon; every other node gets a random ±0.1 nudge on x and y.
                    if (loop != 0)
                    {
                        if (Random.value > 0.5f)
                        {
                            newPosition.x += 0.1f;
                        }
                        else
                        {
                            newPosition.x -= 0.1f;
                        }
                        if (Random.value > 0.5f)
                        {
                            newPosition.y += 0.1f;
                        }
                        else
                        {
                            newPosition.y -= 0.1f;
                        }
                    }
                    // Unlike the main strand, x is used directly, so the jitter shows at full size
                    // on each touch; only y is eased.
                    Vector3 pos = new Vector3(newPosition.x,
                        Mathf.Lerp(secondNodes[loop].y, newPosition.y, 0.1f),
                        newPosition.z);
                    secondNodes[loop] =
                        pos;
                    secondlr.SetPosition(loop, secondNodes[loop]);
                }

                newPosition = Vector3.zero;
                // Built the same way as the second strand, with its own settings and amplitude
                // factor.
                step = distance / (thirdNodeCount - 1);
                // Calculate the waypoints
                for (int loop = 0; loop < thirdNodeCount; loop++)
                {
                    newPosition.y =
                        step * loop;
                    float percent = (float)loop / (thirdNodeCount - 1);
                    float sine = Mathf.Sin(
                        Mathf.Deg2Rad * (percent * thirdCycles * 360));
                    if (percent < 0.25f)
                    {
                        newPosition.x = sine * thirdAmp[0] * thirdAmpPercent;
                    }
                    else if (percent < 0.5f)
                    {
                        newPosition.x = sine * thirdAmp[1] * thirdAmpPercent;
                    }
                    else if (percent < 0.75f)
                    {
                        newPosition.x = sine * thirdAmp[2] * thirdAmpPercent;
                    }
                    else
                    {
                        newPosition.x = sine * thirdAmp[3] * thirdAmpPercent;
                    }
                    if (loop != 0)
                    {
                        if (Random.value > 0.5f)
                        {
                            newPosition.x += 0.1f;
                        }
                        else
                        {
                            newPosition.x -= 0.1f;
                        }
                        if (Random.value > 0.5f)
                        {
                            newPosition.y += 0.1f;
                        }
                        else
                        {
                            newPosition.y -= 0.1f;
                        }
                    }
                    Vector3 pos = new Vector3(newPosition.x,
                        Mathf.Lerp(thirdNodes[loop].y, newPosition.y, 0.1f),
                        newPosition.z);
                    thirdNodes[loop] =
                        pos;
                    thirdlr.SetPosition(loop, thirdNodes[loop]);
                }
                // Puts the hit particles at the main strand's far end, in the same local frame the
                // nodes are built in.
                hitPS.transform.localPosition = mainNodes[mainNodeCount - 1];
            }
        }
        else if (touchType == TouchType.Ended)
        {
            // Clearing loop lets the sound finish its current pass instead of cutting it off.
            basePS.gameObject.SetActive(false);
            hitPS.gameObject.SetActive(false);

            if (shotSound != null)
            {
                shotSound.loop = false;
            }
        }
    }
}
