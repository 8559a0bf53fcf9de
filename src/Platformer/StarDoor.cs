using System;
using UnityEngine;

namespace Platformer
{
    /// <summary>
    /// Image indexes of the world objects.
    /// </summary>
    public static class Wobject
    {
        // First of the coloured star-door images: a door showing n stars (1 to 9) uses
        // coloredStarDoorImage + n - 1. The plain door is image 0.
        public const int coloredStarDoorImage = 1;
    }

    /// <summary>
    /// The door standing on a Star_Door cell, drawn with the Star sprite. It is placed once, as it
    /// never moves. wobject_on 0 hides it: the door is open and Map.MoveOK lets the walker through.
    /// wobject_num is its image index.
    /// </summary>
    [Serializable]
    public class StarDoor
    {
        public Vector2 mapPosition;
        public int wobject_num;
        private int _wobject_on = 1;
        public float height = 1.0f;
        public GameObject _go;
        public Transform _trans;

        public StarDoor(Vector2 startPos, float height)
        {
            mapPosition = startPos;
            this.height = height;
            _go = GameScreen.CreateSprite(0, 0, GameScreen.Star, height);
            _trans = _go.transform;
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height - 1);
        }

        public int wobject_on
        {
            get { return _wobject_on; }
            set
            {
                _wobject_on = value;
                if (_go != null)
                {
                    _go.SetActive(value != 0);
                }
            }
        }

        public void Reset()
        {
            if (_go != null)
            {
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }
    }
}
