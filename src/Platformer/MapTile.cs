using System;
using UnityEngine;

namespace Platformer
{
    /// <summary>
    /// Holds one map cell's GameObjects, the renderers found on their child faces, and its position
    /// and colour.
    /// </summary>
    [Serializable]
    public class MapTile
    {

        public GameObject go;
        public GameObject wallgo;
        public GameObject item;
        public MeshRenderer renderer;
        public MeshRenderer wallrenderer;
        public MeshRenderer wallrendererside;
        public MeshRenderer walltoprenderer;
        public float x;
        public float y;
        public Color color;
        public MapTile()
        {
        }
        /// <summary>
        /// Child lookups go by name; any face that is missing leaves its renderer null. For the
        /// wall, "Front" fills walltoprenderer and "Left" fills wallrendererside.
        /// </summary>
        public MapTile(GameObject newgo, GameObject newWallgo, float x, float y, Color color, GameObject item)
        {
            go = newgo;
            wallgo = newWallgo;
            // A null go or wallgo is allowed; the tile is then built without those renderers.
            if (go != null && go.transform != null)
            {
                var test = go.transform.Find("Front");
                if (test != null)
                {
                    GameObject testgo = go.transform.Find("Front").gameObject;
                    if (testgo != null)
                    {
                        renderer = testgo.GetComponent<MeshRenderer>();
                    }
                }
            }
            if (wallgo != null && wallgo.transform != null)
            {
                var test = wallgo.transform.Find("Bottom");
                if (test != null)
                {
                    GameObject wallgo1 = test.gameObject;
                    if (wallgo1 != null)
                    {
                        wallrenderer = wallgo1.GetComponent<MeshRenderer>();
                    }
                }
                var test1 = wallgo.transform.Find("Front");
                if (test1 != null)
                {
                    GameObject wallgo2 = test1.gameObject;
                    if (wallgo2 != null)
                    {
                        walltoprenderer = wallgo2.GetComponent<MeshRenderer>();
                    }
                }

                var test2 = wallgo.transform.Find("Left");
                if (test2 != null)
                {
                    GameObject wallgo3 = test2.gameObject;
                    if (wallgo3 != null)
                    {
                        wallrendererside = wallgo3.GetComponent<MeshRenderer>();
                    }
                }
            }
            this.item = item;
            this.x = x;
            this.y = y;
            this.color = color;
        }
    }
}
