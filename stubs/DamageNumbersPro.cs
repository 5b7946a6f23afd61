// Stand-in for Damage Numbers Pro (only the members the game scripts call).
using System;
using UnityEngine;

namespace DamageNumbersPro
{
    public class DamageNumber : MonoBehaviour
    {
        public string text;
        public float number;

        void Start()
        {
            Console.WriteLine("DamageNumber: " + text);
        }
    }
}
