using UnityEngine;


    /// <summary>
    /// Empty component. Attaching it adds no behaviour.
    /// </summary>
    public class DecorationPanel : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
