/*
 * Holds one map cell: its floor and wall objects, an optional item, its x,y position and colour,
 * plus cached mesh renderers from the objects' children. The parameterless constructor leaves
 * everything unset. The other looks up the child named Front on the floor object and Bottom, Front
 * and Left on the wall object, storing each child's MeshRenderer. A missing object or child leaves
 * the matching renderer null, so any of the four renderers may be null.
 */
using System;
using UnityEngine;

namespace Platformer
{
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
        public MapTile(GameObject newgo, GameObject newWallgo, float x, float y, Color color, GameObject item)
        {
            go = newgo;
            wallgo = newWallgo;
            // A null floor object skips the lookup and leaves renderer null.
            if (go != null && go.transform != null)
            {
                var front = go.transform.Find("Front");
                if (front != null)
                {
                    GameObject frontGo = go.transform.Find("Front").gameObject;
                    if (frontGo != null)
                    {
                        renderer = frontGo.GetComponent<MeshRenderer>();
                    }
                }
            }
            if (wallgo != null && wallgo.transform != null)
            {
                var wallBottom = wallgo.transform.Find("Bottom");
                if (wallBottom != null)
                {
                    GameObject wallBottomGo = wallBottom.gameObject;
                    if (wallBottomGo != null)
                    {
                        wallrenderer = wallBottomGo.GetComponent<MeshRenderer>();
                    }
                }
                // The wall's Front child is stored as walltoprenderer and its Left child as
                // wallrendererside.
                var wallFront = wallgo.transform.Find("Front");
                if (wallFront != null)
                {
                    GameObject wallFrontGo = wallFront.gameObject;
                    if (wallFrontGo != null)
                    {
                        walltoprenderer = wallFrontGo.GetComponent<MeshRenderer>();
                    }
                }

                var wallLeft = wallgo.transform.Find("Left");
                if (wallLeft != null)
                {
                    GameObject wallLeftGo = wallLeft.gameObject;
                    if (wallLeftGo != null)
                    {
                        wallrendererside = wallLeftGo.GetComponent<MeshRenderer>();
                    }
                }
            }
            // item, x, y and colour are stored as given whether or not any lookup succeeded.
            this.item = item;
            this.x = x;
            this.y = y;
            this.color = color;
        }
    }
}
