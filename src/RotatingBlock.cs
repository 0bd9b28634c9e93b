using UnityEngine;

public class RotatingBlock : MonoBehaviour
{
    [SerializeField] private float rotateSpeed;

    [SerializeField] private Transform mainObject;
    [SerializeField] private Transform connectedObject; //Set child second in prefab (if exists)

    private Rigidbody2D rb;
    private Transform tf;
    private GameObject go;
    private GameObject connGo;
    private float offset;
    private bool trackConnectedObject;
    private bool check;

    private void Awake()
    {
        // Without a main object the script stays disabled.
        if (mainObject == null)
        {
            enabled = false;
            return;
        }

        rb = mainObject.GetComponent<Rigidbody2D>();
        tf = mainObject.transform;
        go = mainObject.gameObject;
        // Kinematic so the rotation comes only from this script and not from collisions.
        rb.isKinematic = true;

        if (connectedObject != null)
        {
            connGo = connectedObject.gameObject;
            // The angle difference between the two objects is kept so they stay in step.
            offset = tf.eulerAngles.z - connectedObject.eulerAngles.z;
            trackConnectedObject = true;
        }
        

        Invoke("UncheckStatic", .2f); //So that working during awake doesn't cause any problems
    }

    private void UncheckStatic()
    {
        mainObject.gameObject.isStatic = false; //If it's static it'll be weird and work as we don't want
        if (connectedObject != null)
            connectedObject.gameObject.isStatic = false; //If it's static it'll be weird and work as we don't want
    }

    //Offset bug fixing methods
    private void MakeItSame()
    {
        rb.rotation = connectedObject.eulerAngles.z + offset;
    }


    private void Update()
    {
        // On the first frame the main object is active again, it picks up the angle from the
        // connected object. MakeItSame applies the offset again 0.5 s later.
        if (check && go.activeSelf)
        {
            rb.MoveRotation(connectedObject.eulerAngles.z + offset + rotateSpeed*Time.deltaTime);
            Invoke("MakeItSame", .5f);
            check = false;
        }
        else if (go.activeSelf)
        {
            rb.MoveRotation(rb.rotation + rotateSpeed * Time.deltaTime);
        }
        else if (trackConnectedObject && connGo.activeSelf)
        {
            tf.eulerAngles = connectedObject.eulerAngles + new Vector3(0,0, offset + rotateSpeed * Time.deltaTime);
            check = true;

        }
        else
        {
            tf.eulerAngles = new Vector3(tf.eulerAngles.x, tf.eulerAngles.y, tf.eulerAngles.z + rotateSpeed * Time.deltaTime);
        }
    }
}
