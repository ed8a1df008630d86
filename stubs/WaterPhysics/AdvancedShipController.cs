// Stands in for the water-physics asset's AdvancedShipController: engines push the ship along its heading, rudders turn it, thrusters push the bow and stern sideways.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvancedShipController : MonoBehaviour
{
    [Serializable]
    public class ShipInput
    {
        [Range(-1f, 1f)] public float throttle;
        [Range(-1f, 1f)] public float rudder;
        [Range(-1f, 1f)] public float bowThruster;
        [Range(-1f, 1f)] public float sternThruster;
    }

    [Serializable]
    public class Engine
    {
        public float maxThrust = 5000f;
        public AudioSource audioSource;
        /// <summary>Sound pitch at idle; pitchRange is added at full throttle.</summary>
        public float pitch = 1f;
        public float pitchRange = 0.5f;
        [NonSerialized] public float thrust;

        public void update(float throttle)
        {
            thrust = throttle * maxThrust;
            if (audioSource != null) audioSource.pitch = pitch + Mathf.Abs(throttle) * pitchRange;
        }
    }

    [Serializable]
    public class Rudder
    {
        public float maxAngle = 35f;
        /// <summary>Degrees per second the rudder swings toward the commanded angle.</summary>
        public float rotationSpeed = 60f;
        public float angle;

        public float AnglePercent => maxAngle != 0f ? angle / maxAngle : 0f;

        public void update(float command, float dt)
        {
            angle = Mathf.MoveTowards(angle, Mathf.Clamp(command, -1f, 1f) * maxAngle, rotationSpeed * dt);
        }
    }

    public enum ThrusterPosition { BowThruster, SternThruster }

    [Serializable]
    public class Thruster
    {
        public ThrusterPosition position;
        public float maxThrust = 1000f;
    }

    public ShipInput input = new ShipInput();
    public List<Engine> engines = new List<Engine> { new Engine() };
    public List<Rudder> rudders = new List<Rudder> { new Rudder() };
    public List<Thruster> thrusters = new List<Thruster>();

    /// <summary>Share of forward speed lost per second (water resistance).</summary>
    public float forwardDrag = 0.5f;
    /// <summary>Share of sideways speed lost per second (the keel's grip).</summary>
    public float lateralDrag = 2f;
    /// <summary>Turn rate in degrees per second at full rudder and at referenceSpeed or faster.</summary>
    public float turnRate = 30f;
    public float referenceSpeed = 5f;
    /// <summary>Degrees per second of turn per unit of thruster acceleration.</summary>
    public float thrusterTurnRate = 10f;

    [NonSerialized] private Vector3 velocity_without_body;

    /// <summary>The Rigidbody on the ship's object, whose velocity holds the ship's speed; null when there is none.</summary>
    public Rigidbody ShipRigidbody => GetComponent<Rigidbody>();

    public Vector3 Velocity => ShipRigidbody != null ? ShipRigidbody.velocity : velocity_without_body;
    /// <summary>Speed along the heading in metres per second; negative astern.</summary>
    public float Speed => Vector3.Dot(Velocity, flat(transform.forward));
    public float SpeedKnots => Speed * 1.943844f;
    public float SpeedKmh => Speed * 3.6f;

    static Vector3 flat(Vector3 v)
    {
        v.y = 0f;
        return v.sqrMagnitude > 1e-8f ? v.normalized : Vector3.zero;
    }

    private void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        Rigidbody body = ShipRigidbody;
        float mass = body != null ? body.mass : 1f;
        Vector3 v = body != null ? body.velocity : velocity_without_body;
        Vector3 fwd = flat(transform.forward), right = flat(transform.right);
        float forward_speed = Vector3.Dot(v, fwd), side_speed = Vector3.Dot(v, right);

        float throttle = Mathf.Clamp(input.throttle, -1f, 1f);
        float thrust = 0f;
        foreach (Engine e in engines) { e.update(throttle); thrust += e.thrust; }

        float side_force = 0f, turn_force = 0f;
        foreach (Thruster t in thrusters)
        {
            bool bow = t.position == ThrusterPosition.BowThruster;
            float f = Mathf.Clamp(bow ? input.bowThruster : input.sternThruster, -1f, 1f) * t.maxThrust;
            side_force += f;
            turn_force += bow ? f : -f;
        }

        float rudder = 0f;
        foreach (Rudder r in rudders) { r.update(input.rudder, dt); rudder += r.AnglePercent; }
        if (rudders.Count > 0) rudder /= rudders.Count;

        forward_speed += thrust / mass * dt;
        forward_speed -= forward_speed * Mathf.Clamp01(forwardDrag * dt);
        side_speed += side_force / mass * dt;
        side_speed -= side_speed * Mathf.Clamp01(lateralDrag * dt);

        float yaw = rudder * turnRate * Mathf.Clamp(forward_speed / Mathf.Max(referenceSpeed, 1e-3f), -1f, 1f)
                  + turn_force / mass * thrusterTurnRate;
        transform.rotation = Quaternion.AngleAxis(yaw * dt, Vector3.up) * transform.rotation;

        fwd = flat(transform.forward);
        right = flat(transform.right);
        Vector3 horizontal = fwd * forward_speed + right * side_speed;
        transform.position += horizontal * dt;

        v = horizontal + Vector3.up * v.y;
        if (body != null) body.velocity = v;
        else velocity_without_body = v;
    }
}
