/*
 * Keeps resource palms spread over the rectangular areas under the scene object named "Resource".
 * Start turns each child of that object into an x/z rect with a palm count of zero. Update runs a
 * timed wave that spawns palms into every area under its quota and may grow the existing ones.
 * spawnResource and OnUnitDead keep resourceMap and listResourceIdentifier in step as palms appear
 * and die. Start has to run first, since it sets the interval and builds the parallel area lists
 * that the other methods index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fury.Behaviors;

public class ResourceManager : MonoBehaviour
{

    public static ResourceManager instance = null;

    /// <summary>
    /// Seconds between spawn waves. intervalLeft counts down to the next wave, and Update can
    /// shorten that wait when few palms remain.
    /// </summary>
    private float interval;
    private float intervalLeft;

    public float Radius = 3;

    /// <summary>
    /// Identifiers of palms spawned here; OnUnitDead only reacts to units in this list.
    /// </summary>
    public List<int> listResourceIdentifier = new List<int>();
    private int harvesterCount;

    public float resourceBounty;
    public int fallen;

    /// <summary>
    /// Parallel to arrayRect: index i holds the palm count of area i.
    /// </summary>
    public List<int> resourceMap = new List<int>();
    public List<Rect> arrayRect = new List<Rect>();

    public GameObject Resource;
    #region monobehavior
   
    private void Start()
	{
        Manager.Instance.OnUnitDead += OnUnitDead;

        instance = this;
        interval = 60;
        // Zero makes the first Update spawn a wave at once.
        intervalLeft = 0;
        resourceBounty = 5;
        Resource = GameObject.Find("Resource");

        foreach (Transform resourceTransform in Resource.transform)
        {
            resourceMap.Add(0);
            // The rect is centred on the child's position and sized by its x and z scale; e.g.
            // position (10,0,4) with scale (20,1,6) gives x 0, y 1, width 20, height 6.
            arrayRect.Add(new Rect(resourceTransform.position.x - resourceTransform.localScale.x / 2, resourceTransform.position.z - resourceTransform.localScale.z / 2, resourceTransform.localScale.x, resourceTransform.localScale.z));
        }
	}

    void spawnResource(int area)
    {
        // Integer Range excludes its upper bound, so a cluster has 1 to 3 palms.
        int spawnCount = Random.Range(1, 4);

        Rect rect = arrayRect[area];

        // The start point stays 1 unit inside each edge of the area.
        float Z = Random.Range(rect.y+1, rect.y + rect.height-1);
        float X = Random.Range(rect.x + 1, rect.x + rect.width-1);
        Vector3 spawnPosition = new Vector3(X, 0, Z);

        int axis = -1;
        for (int i = 0; i < spawnCount; i++)
        {
            // Palms are owned by commander index 2, the same commander Update walks for upgrades.
            Commander com = Manager.Instance.Commanders[2];
            Vector3 newPosition = spawnPosition;
            // The first palm picks a random axis and later palms alternate, each stepping 1.5
            // units in the negative direction from the previous one; starting on x, three palms
            // land at offsets (-1.5,0), (-1.5,-1.5), (-3,-1.5).
            if (axis == -1)
            {
                axis = Random.Range(0,2);
            }

            if (axis == 0)
            {
                newPosition.x -= 1.5f;
                axis = 1;
            }
            else
            {
                newPosition.z -= 1.5f;
                axis = 0;
            }
            

            IUnit palm = null;
            palm = Manager.Instance.CreateUnit(GameController.instance.unitResourceA, com, newPosition);
            listResourceIdentifier.Add(palm.Identifier);
            (palm as ResourceUnit).area = area;

            spawnPosition = newPosition;

            // The count goes to the area that was picked, even if the palm landed outside its
            // rect; the palm keeps that area, and its death lowers that count.
            resourceMap[area]++;
        }

      
    }

    private void OnUnitDead(Unit deadUnit, Unit lastAttacker)
    {
        if (listResourceIdentifier.Exists(i => i == deadUnit.Identifier))
        {
            // The palm is taken off the area it was counted to, wherever it stands.
            resourceMap[(deadUnit as ResourceUnit).area]--;
            listResourceIdentifier.Remove(deadUnit.Identifier);
            (deadUnit as ResourceUnit).playDead();

        }
    }

    /// <summary>
    /// Waits five seconds, then destroys the passed object if it is not null.
    /// </summary>
    IEnumerator killResource(object gameObject)
    {
        yield return new WaitForSeconds(5);

        if (gameObject != null)
        {
            Destroy(gameObject as GameObject);

        }
    }
	
    private void Update()
    {
        
        intervalLeft -= Time.deltaTime;

        if (intervalLeft<=0)
        {
            int spawned = 0;
            for (int i = 0; i < resourceMap.Count; i++)
            {
                Rect rect = arrayRect[i];
                // The quota is one palm per 100 square units: a 20 by 30 area (600) gets a cluster
                // while it holds fewer than 6, and since a cluster adds up to 3 palms the count
                // can end above the quota.
                if (resourceMap[i] < (rect.width * rect.height) / 100f)
                {
                    spawnResource(i);
                    spawned++;
                }



            }
            intervalLeft = interval;

            Commander com = Manager.Instance.Commanders[2];
            // Each palm of commander 2 has a 1 in 10 chance per wave to grow one stage.
            foreach (ResourceUnit palm in com.Units)
            {
                int rand = Random.Range(0,10);
                if (rand==0 && palm != null)
                {

                    palm.upgradeResource();
                }
            }

        }

        // With no palms left, the next frame starts a wave.
        if (listResourceIdentifier.Count == 0)
        {
            intervalLeft = 0;
        }

        // Below 5 palms the wait is capped at the palm count in seconds, e.g. 3 palms means the
        // next wave comes within 3 seconds.
        if (listResourceIdentifier.Count < 5 && intervalLeft > listResourceIdentifier.Count)
        {
            intervalLeft = listResourceIdentifier.Count;
        }

    }
    #endregion
	
}
