/*
 * Registers with each listed gate at Start and triggers them all when pulled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lever : MonoBehaviour {
    public List<Gate> gates;

    void Start() {
        foreach(Gate gate in gates) {
            gate.AddLever(this);
        }
    }

    public void Pull() {
        foreach(Gate gate in gates) {
            gate.Trigger();
        }
    }
}
