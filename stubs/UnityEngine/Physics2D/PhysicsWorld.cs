// Stands in for Unity's 2D physics simulation (engine internals), run at each fixed step after the
// FixedUpdate calls (FrameLoop.FixedStep):
//   1. every body on an active object moves (Rigidbody2D.Integrate);
//   2. every pair of enabled colliders on active scene objects that belong to different bodies, with a
//      non-static body on one side, is tested (all layers meet each other). A pair with a trigger is a
//      trigger contact; a pair of solid colliders is a collision contact when one side is a dynamic
//      body, which is pushed out along the axis of least penetration and loses its velocity into the
//      other (sent back by the larger bounciness of the two colliders' materials); two dynamic bodies
//      share the push. Solid colliders closer than Unity's contact offset (0.01) still touch.
//   3. contacts new since the last step get OnTriggerEnter2D(Collider2D other) or
//      OnCollisionEnter2D(Collision2D), lasting ones the Stay messages, lost ones (moved apart, or a
//      collider disabled, deactivated or destroyed) the Exit messages. A message goes to every
//      MonoBehaviour of the collider's object and of its body's object when that is a parent, through
//      the core's send by name (GameObject.SendMessageToAll), so virtual and override handlers work;
//      destroyed and inactive objects get none.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        const float ContactOffset = 0.01f;
        static Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        sealed class Item { internal Collider2D c; internal Shape2D s; internal Rigidbody2D body; }

        sealed class Contact
        {
            internal Collider2D a, b;
            internal Rigidbody2D bodyA, bodyB;
            internal bool trigger;
        }

        static PhysicsWorld()
        {
            FrameLoop.FixedStep += Step;
            FrameLoop.Resetting += Reset;
        }

        /// <summary>Called by the first collider or body made: joins the world to the frame loop.</summary>
        internal static void Hook() { }

        static void Reset()
        {
            s_Contacts.Clear();
            Physics2D.ResetSettings();
        }

        /// <summary>The enabled colliders with a shape on active scene objects of the mask's layers.</summary>
        internal static IEnumerable<(Collider2D, Shape2D)> Colliders(int layerMask)
        {
            foreach (Collider2D c in GameObject.LiveComponents<Collider2D>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Shape2D s = c.WorldShape();
                if (s != null) yield return (c, s);
            }
        }

        internal static bool BoxesMeet(Shape2D a, Shape2D b, float margin = 0f) =>
            a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;

        static bool Moves(Rigidbody2D rb) => rb != null && rb.m_BodyType != RigidbodyType2D.Static;
        static bool Dynamic(Rigidbody2D rb) => rb != null && rb.m_BodyType == RigidbodyType2D.Dynamic;

        static void Step()
        {
            foreach (Rigidbody2D rb in GameObject.LiveComponents<Rigidbody2D>())
                if (rb.gameObject.activeInHierarchy) rb.Integrate(Time.fixedDeltaTime);

            var items = new List<Item>();
            foreach ((Collider2D c, Shape2D s) in Colliders(-1)) items.Add(new Item { c = c, s = s, body = c.attachedBody });
            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < items.Count; i++)
                for (int j = i + 1; j < items.Count; j++)
                {
                    Item a = items[i], b = items[j];
                    bool trigger = a.c.m_IsTrigger || b.c.m_IsTrigger;
                    if (a.body == b.body || !Moves(a.body) && !Moves(b.body)) continue;
                    if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) continue;
                    if (!BoxesMeet(a.s, b.s, ContactOffset)) continue;
                    float depth = a.s.Contact(b.s, out Vector2 normal);
                    if (trigger ? depth <= 0f : depth <= -ContactOffset) continue;
                    if (!trigger && depth > 0f) Separate(a, b, normal, depth, items);
                    now[Key(a.c, b.c)] = new Contact { a = a.c, b = b.c, bodyA = a.body, bodyB = b.body, trigger = trigger };
                }

            Dictionary<(int, int), Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<(int, int), Contact> kv in before)
                if (!now.TryGetValue(kv.Key, out Contact c) || c.trigger != kv.Value.trigger) Send(kv.Value, "Exit");
            foreach (KeyValuePair<(int, int), Contact> kv in now)
                Send(kv.Value, before.TryGetValue(kv.Key, out Contact c) && c.trigger == kv.Value.trigger ? "Stay" : "Enter");
        }

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        // normal points from a to b.
        static void Separate(Item a, Item b, Vector2 normal, float depth, List<Item> items)
        {
            bool da = Dynamic(a.body), db = Dynamic(b.body);
            float bounce = Math.Max(a.c.m_Material != null ? a.c.m_Material.bounciness : 0f, b.c.m_Material != null ? b.c.m_Material.bounciness : 0f);
            if (da) Push(a.body, -normal, db ? depth / 2f : depth, bounce, items);
            if (db) Push(b.body, normal, da ? depth / 2f : depth, bounce, items);
        }

        static void Push(Rigidbody2D rb, Vector2 dir, float depth, float bounce, List<Item> items)
        {
            rb.position += dir * depth;
            float into = Vector2.Dot(rb.m_Velocity, dir);
            if (into < 0f) rb.m_Velocity -= dir * (into * (1f + bounce));
            foreach (Item it in items) if (it.body == rb) it.s = it.c.WorldShape();
        }

        static void Send(Contact ct, string phase)
        {
            string method = (ct.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(ct.a, ct.bodyA, ct.b, method, ct.trigger);
            Deliver(ct.b, ct.bodyB, ct.a, method, ct.trigger);
        }

        static void Deliver(Collider2D self, Rigidbody2D body, Collider2D other, string method, bool trigger)
        {
            object arg = trigger ? other : (object)new Collision2D(other);
            GameObject go = self.m_GameObject;
            if (!go.m_Destroyed && go.activeInHierarchy) go.SendMessageToAll(method, arg);
            if (body is object && !body.m_Destroyed && body.m_GameObject != go && body.m_GameObject.activeInHierarchy)
                body.m_GameObject.SendMessageToAll(method, arg);
        }
    }
}
