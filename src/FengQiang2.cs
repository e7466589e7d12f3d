/*
 * Builds a vertical stack of child Node objects when Start runs, each carrying a ring of airflow
 * prefabs orbiting on an ellipse. Node widths, speed and offset are blended between random
 * keyframes, with segment lengths drawn by GetBigNodeHeight and walked by CreateAllNode. A Node
 * captures bullets entering its trigger, applies damage to the owning FengQiang2, and pins each
 * bullet to a new orbiting anchor through TransformFollow. When a Node is destroyed it releases
 * the bullets it still owns and destroys its orbit objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FengQiang2 : Patrol
{
    [FieldNameAttribute("子弹自毁时间")] public float BulletDesTime;
    [FieldNameAttribute("气流")] public GameObject Prefab;
    [FieldNameAttribute("气流数量")] public int AirflowCount;

    [FieldNameAttribute("风墙宽度")] public float Width;
    [FieldNameAttribute("风墙高度")] public float Height;

    [FieldNameAttribute("大节点数")] public int BigNodeCount;
    [FieldNameAttribute("小节点数")] public int SmallNodeCount;

    /// <summary>
    /// Inclusive bounds for a segment length: the draw uses Max + 1 because the integer
    /// Random.Range excludes its upper end.
    /// </summary>
    [FieldNameAttribute("大节点之间最少几个小节点")] public int Min;
    [FieldNameAttribute("大节点之间最多几个小节点")] public int Max;


    [FieldNameAttribute("大节点宽度波动范围")] public Vector2 BigNodeRandomRange;
    [FieldNameAttribute("大节点旋转速度范围")] public Vector2 SpeedRange;
    [FieldNameAttribute("大节点内圈半径比例范围")] public Vector2 InsideRateRange;
    [FieldNameAttribute("大节点短轴比例范围")] public Vector2 MinorAxisRateRange;
    [FieldNameAttribute("大节点X偏移范围")] public Vector2 XOffsetRange;


    /// <summary>
    /// The two keyframes the current segment blends from and to; only their numeric fields are
    /// read.
    /// </summary>
    Node m_Last;
    Node m_Next;
    int UniqueID;
    protected override void Start()
    {
        CreateAllNode();
        base.Start();
    }

    //创建所有节点
    public void CreateAllNode()
    {
        List<int> bigData = GetBigNodeHeight(SmallNodeCount, BigNodeCount);

        m_Last = CreateNodeData();
        m_Next = CreateNodeData();

        // bigCurCount counts down through one segment, and when it reaches -1 the next big node
        // becomes the target. A segment of n therefore spans n+1 small nodes, so bigData needs
        // enough entries; if the segments run out first, the last segment length is reused.
        int bigCurCount = bigData[0];
        int bigIndex = 0;


        for (int i = 0; i < SmallNodeCount; i++)
        {
            // The blend yields m_Last when curCount equals totalCount and m_Next at zero. With
            // totalCount 2, the three nodes get last, midpoint and next, and the following segment
            // starts again from that same value.
            CreateOneNode(i, bigCurCount, bigData[bigIndex]);


            bigCurCount--;
            if (bigCurCount == -1)
            {
                bigIndex = Math.Min(bigIndex + 1, bigData.Count - 1);
                bigCurCount = bigData[bigIndex];

                // Shifting the old target into m_Last keeps values continuous across segments
                // while a new random target is drawn.
                m_Last = m_Next;
                m_Next = CreateNodeData();
            }
        }
    }

    public Node CreateNodeData()
    {
        Node data = new Node
        {
            WidthOutside = (Width / 2) * ToolFun.GetRandomFormV2(BigNodeRandomRange),
            BulletDesTime = BulletDesTime,
        };
        data.WidthInside = data.WidthOutside * ToolFun.GetRandomFormV2(InsideRateRange);
        data.MinorAxisRate = ToolFun.GetRandomFormV2(MinorAxisRateRange);
        data.Speed = ToolFun.GetRandomFormV2(SpeedRange);
        data.OffsetX = ToolFun.GetRandomFormV2(XOffsetRange);
        data.Count = AirflowCount;
        data.FengQiang2 = this;

        return data;
    }

    //创建一个节点
    public void CreateOneNode(int index, int curCount, int totalCount)
    {
        GameObject newGO = new GameObject(index.ToString());
        Node node = newGO.AddComponent<Node>();
        node.BulletDesTime = BulletDesTime;

        // This blends from m_Next using curCount/totalCount and adds ±10% jitter. With next 2,
        // last 1, cur 1 and total 2, the value is 2-1*(1)/2=1.5 before jitter. totalCount of 0
        // divides by zero.
        node.WidthOutside = UnityEngine.Random.Range(0.9f, 1.1f) * (m_Next.WidthOutside -
            curCount * (m_Next.WidthOutside - m_Last.WidthOutside) / totalCount);

        node.WidthInside = UnityEngine.Random.Range(0.9f, 1.1f) * (m_Next.WidthInside -
            curCount * (m_Next.WidthInside - m_Last.WidthInside) / totalCount);

        node.MinorAxisRate = UnityEngine.Random.Range(0.9f, 1.1f) * (m_Next.MinorAxisRate -
            curCount * (m_Next.MinorAxisRate - m_Last.MinorAxisRate) / totalCount);

        node.Speed = UnityEngine.Random.Range(0.9f, 1.1f) * (m_Next.Speed -
            curCount * (m_Next.Speed - m_Last.Speed) / totalCount);

        node.OffsetX = UnityEngine.Random.Range(0.9f, 1.1f) * (m_Next.OffsetX -
            curCount * (m_Next.OffsetX - m_Last.OffsetX) / totalCount);


        newGO.transform.SetParent(transform);

        // X is a fresh draw from XOffsetRange scaled by half the width, independent of the blended
        // OffsetX. Y spaces nodes evenly: Height 10 with 5 nodes gives 0, 2, 4, 6 and 8, so the
        // top node sits below Height.
        float x = ToolFun.GetRandomFormV2(XOffsetRange) * (Width) / 2;
        float y = index * (Height) / SmallNodeCount;
        newGO.transform.localPosition = new Vector3(x, y, 0);

        node.Prefab = Prefab;
        node.Count = AirflowCount;
        node.FengQiang2 = this;
        node.Init();
    }

    //确保大节点的间隔小节点数量
    public List<int> GetBigNodeHeight(int smallNodeCount, int bigNodeCount)
    {
        List<int> data = new List<int>();

        for (int i = 0; i < bigNodeCount; i++)
        {
            UniqueID++;
            // Reseeds Unity's shared generator from the clock formatted as HHmmssfff plus
            // UniqueID; the largest clock value, 235959999, fits in an int.
            UnityEngine.Random.InitState(int.Parse(System.DateTime.Now.ToString("HHmmssfff")) + UniqueID);
            data.Add(UnityEngine.Random.Range(Min, Max + 1));
        }

        int dieCount = 0;

        //减少
        while (data.Sum() > smallNodeCount && dieCount < 100)
        {
            // Each pass lowers every entry above Min by one and stops when the sum hits the
            // target. With Min 1, data [3,3,3] and target 6, it goes [3,2,3], [3,2,2], then
            // [3,1,2]. Index 0 is never changed.
            for (int i = 1; i < data.Count; i++)
            {
                if (data[i] > Min)
                {
                    data[i] = data[i] - 1;
                    if (data.Sum() == smallNodeCount)
                    {
                        break;
                    }
                }
            }
            dieCount++;
        }

        //添加
        while (data.Sum() < smallNodeCount && dieCount < 100)
        {
            // Mirror of the shrinking loop, raising entries below Max; both loops share dieCount,
            // so together they get at most 100 passes.
            for (int i = 1; i < data.Count; i++)
            {
                if (data[i] < Max)
                {
                    data[i] = data[i] + 1;
                    if (data.Sum() == smallNodeCount)
                    {
                        break;
                    }
                }
            }
            dieCount++;
        }

        // Reaching 100 means the target was not met, for example with a single big node, where
        // both loops skip index 0 and change nothing; the list is still returned.
        if (dieCount >= 100)
        {
            Debug.LogError("配置导致死循环了");
        }

        return data;
    }

    public override void DieReady()
    {
        // 发射器停止
        GetComponentsInChildren<Emitter>().ForEach(a =>
        {
            a.StopShoot();
        });

        base.DieReady();
    }
}

public class Node : MonoBehaviour
{
    public int Count = 3;//气流的数量
    public float WidthOutside;
    public float WidthInside;
    public float MinorAxisRate;
    public float Speed;
    public float OffsetX;
    public float BulletDesTime;

    public float Height; //node 移动高度
    public FengQiang2 FengQiang2;

    public GameObject Prefab;
    /// <summary>
    /// Each entry pairs an orbit angle in degrees with its object; the tuple is a value, so
    /// FixedUpdate must write a new tuple back to keep the angle.
    /// </summary>
    public List<(float angle, GameObject go)> gos = new List<(float angle, GameObject go)>();
    [HideInInspector] public List<Bullet> Bullets = new List<Bullet>();
    public void Init()
    {
        CircleCollider2D circleCollider2D = gameObject.AddComponent<CircleCollider2D>();
        circleCollider2D.isTrigger = true;
        // The capture circle uses the outer width as its radius, though the orbit is an ellipse
        // whose other axis is scaled by MinorAxisRate.
        circleCollider2D.radius = WidthOutside;
        for (int i = 0; i < Count; i++)
        {
            GameObject newGo = Instantiate(Prefab, transform);
            newGo.transform.localScale = Vector3.one * 0.5f;

            float angle = i * (360f / Count);
            gos.Add((angle, newGo));
            // The orbit radius is stored as the object's name and parsed back with
            // ToolFun.TortabexToFloat, so renaming the object changes its orbit. Here it is the
            // mean width: 2 and 1 give 1.5.
            newGo.name = ((WidthOutside + WidthInside) / 2).ToString();
            newGo.transform.localPosition = ToolFun.GetArcPoint(ToolFun.TortabexToFloat(newGo.name), ToolFun.TortabexToFloat(newGo.name) * MinorAxisRate, angle);
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < gos.Count; i++)
        {
            float angle = gos[i].angle;
            Transform trans = gos[i].go.transform;
            float r = ToolFun.TortabexToFloat(trans.name);
            // Speed is in degrees per second, since the same angle feeds eulerAngles; the angle
            // grows without wrapping.
            angle += Speed * Time.fixedDeltaTime;
            trans.localPosition = ToolFun.GetArcPoint(r, r * MinorAxisRate, angle);
            trans.eulerAngles = new Vector3(0, 0, angle);
            gos[i] = (angle, trans.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet") || collision.GetComponentInParent<Bullet>() != null)
        {
            Bullet bullet = collision.GetComponentInParent<Bullet>();

            // JuanRu stops an already captured bullet from being taken again on later stay calls;
            // bullet type values 82 to 99 are left alone.
            if (bullet != null && bullet.JuanRu == false &&
                (bullet.BulletType.GetHashCode() < 82 || bullet.BulletType.GetHashCode() > 99) &&
                bullet.isDestoryed == false)
            {
                // Type values 2007 to 2012 deal a fixed 3 damage from any source; other bullets
                // hurt the owner only when not fired by an enemy.
                if (bullet.BulletType.GetHashCode() > 2006 && bullet.BulletType.GetHashCode() < 2013)
                {
                    FengQiang2.Hit(3, 0, 0, true, 0, bullet.DamageType, false);
                }
                else
                {
                    if (bullet.isFromEnemy == false)
                    {
                        FengQiang2.Hit(bullet.Damage, 0, 0, true, 0, bullet.DamageType, false);
                    }
                }


                if (FengQiang2.HP <= 0)
                {
                    FengQiang2.Die(true, 0.3f, false);
                }

                // Raises the destroy delay to at least BulletDesTime: a delay of 0.5 with
                // BulletDesTime 2 becomes 2, while 5 stays 5.
                if (bullet.TryGetComp<BulletPropertyDestoryComp>() != null)
                {
                    bullet.TryGetComp<BulletPropertyDestoryComp>().data.Delay =
                        Mathf.Clamp(bullet.TryGetComp<BulletPropertyDestoryComp>().data.Delay, BulletDesTime, 99999);
                }

                if (bullet.TryGetComp<BulletPropertyDestoryComp_1>() != null)
                {
                    bullet.TryGetComp<BulletPropertyDestoryComp_1>().data.Delay = Mathf.Clamp(
                        bullet.TryGetComp<BulletPropertyDestoryComp_1>().data.Delay, BulletDesTime, 99999);
                }



                bullet.JuanRu = true;
                bullet.OldParent = gameObject.GetInstanceID();

                if (bullet.GetComponent<TransformFollow>() == null)
                {
                    bullet.gameObject.AddComponent<TransformFollow>();
                }
                var com = bullet.GetComponent<TransformFollow>();

                com.Enable = true;
                com.FixedMode = true;
                com.Position.X = true;
                com.Position.Y = true;
                com.Position.Smooth = 0f;
                com.Rotation.Z = true;
                com.Rotation.Smooth = 0f;
                

                GameObject newGo = new GameObject();
                
                newGo.transform.localScale = Vector3.one * 0.5f;
                // The anchor starts at the bullet's bearing from the node centre and at a random
                // radius between the inner and outer widths. Adding it to gos makes FixedUpdate
                // orbit it, dragging the bullet along.
                float angle = Vector2.SignedAngle(Vector2.right, bullet.transform.position - transform.position);

                gos.Add((angle, newGo));
                newGo.transform.SetParent(transform);
                newGo.name = UnityEngine.Random.Range(WidthInside, WidthOutside).ToString();
                newGo.transform.localPosition =
                    ToolFun.GetArcPoint(ToolFun.TortabexToFloat(newGo.name), ToolFun.TortabexToFloat(newGo.name) * MinorAxisRate,
                        angle);
                com.Target = newGo.transform;
                Bullets.Add(bullet);
            }
        }
    }

    private void OnDestroy()
    {
        Bullets.ForEach(a =>
        {
            // Releases only bullets that are still active and still owned by this node, and also
            // clears isFromEnemy on them.
            if (a != null && a.gameObject.activeInHierarchy && a.OldParent == gameObject.GetInstanceID())
            {
                a.JuanRu = false;
                a.isFromEnemy = false;
                a.GetComponent<TransformFollow>().Enable = false;
            }
        });
        Bullets.Clear();

        gos.ForEach(a =>
        {
            if (a.go != null)
            {
                Destroy(a.go);
            }
        });
        gos.Clear();

    }
}
