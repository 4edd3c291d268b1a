/*
 * Keeps a pool of destination markers for wandering bots. Start creates numberOfDestinations child
 * markers and scatters them at random positions in a square. GoToRandomDestination returns one
 * marker and immediately moves it to a fresh random spot. Because the returned Transform is that
 * same marker, the caller sees it already at its new position.
 */
using UnityEngine;

public class RandDestination : MonoBehaviour {

    [SerializeField] int numberOfDestinations;
    [SerializeField] GameObject prefabDestination;
    Transform[] destination;

    [SerializeField] Transform ground;

    float xMin;
    float xMax;
    float zMin;
    float zMax;

    // Use this for initialization
    void Start ()
    {
        destination = new Transform[numberOfDestinations];

        for (int i = 0; i != destination.Length; i++)
        {
            GameObject newDestination = Instantiate(prefabDestination);
            newDestination.transform.parent = this.transform;
            destination[i] = newDestination.transform;
        }
    
        // The scale-based bounds are overwritten just below by fixed ±90 limits, so the ground's
        // scale has no effect on the result.
        float xMult = ground.localScale.x;
        float zMult = ground.localScale.z;

        xMin = xMult * -5;
        xMax = xMult * 5;
        zMin = zMult * -5;
        zMax = zMult * 5;
        xMin = -90;
        xMax = 90;
        zMin = -90;
        zMax = 90;

        ChangeAllDestinations();
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public Transform GoToRandomDestination()
    {
        int index = Random.Range(0, destination.Length);

        

        Transform pos = destination[index];

        // The marker is moved after being picked, so pos already refers to the relocated position
        // when it is returned.
        ChangeDestinationToIndexDestination(index);

        return pos;
    }

    public void ChangeDestinationToIndexDestination(int idx)
    {
        float newX = Random.Range(xMin, xMax);
        float newZ = Random.Range(zMin, zMax);

        

        // Positions are local to this object, and each marker keeps its current y.
        destination[idx].localPosition = new Vector3(newX,
                                                    destination[idx].localPosition.y,
                                                    newZ);
    }

    public void ChangeAllDestinations()
    {
        for (int i = 0; i != destination.Length; i++)
        {
            ChangeDestinationToIndexDestination(i);
        }
    }
}
