/*
 * Tech screen controller that pages TechArea sections by horizontal drags and plays ambient
 * particles. Ini computes the page count, wires drags from m_DragBtn and creates two particle
 * instances, and RefreshObj replaces the current area. ChangePage slides the old area out and a
 * new one in. m_Ready blocks further page changes until the old area's MoveOut completion calls
 * SetReady(true).
 */
using UnityEngine;

public class TechWnd : GeneralWnd<TechWnd>
{
    public Transform m_AreaTransform;
    public Transform m_NpcTransform;
    public GameObject m_DragBtn;

    public Transform m_Particle;
    private ParticleSystem m_ParticleUp = null;
    private ParticleSystem m_ParticleDown = null;

    private int m_Page = 1;
    private int m_MaxPage;
    private TechArea m_NowArea = null;
    private bool m_Ready = false;

    /// <summary>
    /// m_Time starts at 25 and Ini sets m_PlayTime to 25, so the first Update plays particles at
    /// once.
    /// </summary>
    private float m_Time = 25f;
    private int m_PlayTime = 0;

    public TechWnd()
    {}

    protected override void Ini()
    {
        base.Ini();

        m_PlayTime = 25;

        ReturnBtn.Create(transform, () => MainScreen.OpenDefaultWnd());

        Npc.Create("6", m_NpcTransform, false);

        // Seven techs per page, rounded up: 15 techs give 3 pages, and an empty table still yields
        // one page.
        m_MaxPage = Mathf.CeilToInt(GameDataReader._TECH_.m_Datas.Keys.Count / 7f);

        if (m_MaxPage == 0)
            m_MaxPage = 1;

        UIEventListener.Get(m_DragBtn).onDrag += delegate (GameObject go, Vector2 v2)
        {
            ChangePageCheck(v2);
        };

        m_ParticleUp = (Instantiate(Resources.Load("Partical/20021/20021", typeof(GameObject)), m_Particle.transform.position, m_Particle.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
        m_ParticleUp.gameObject.transform.rotation = new Quaternion(0f, 0f, 180f, 0f);
        m_ParticleUp.gameObject.transform.localPosition += new Vector3(0f, -43f, 0f);
        m_ParticleUp.gameObject.transform.parent = m_Particle.transform;
        ParticleRenderer.AddParticleRenderMain(m_ParticleUp.gameObject);

        m_ParticleDown = (Instantiate(Resources.Load("Partical/20021/20021", typeof(GameObject)), m_Particle.transform.position, m_Particle.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
        m_ParticleDown.gameObject.transform.parent = m_Particle.transform;
        ParticleRenderer.AddParticleRenderMain(m_ParticleDown.gameObject);

        GeneralWnd<AudioManager>.g_Self.PlaySound("interface_techwnd");
    }

    protected override void Update()
    {
        base.Update();

        if (m_Time >= m_PlayTime)
        {
            // m_PlayTime also picks which effects fire. Remainder 0 plays both, 1 or 2 plays the
            // upper one, and 3 or 4 plays the lower one; for example, 27 plays only the upper.
            if (m_PlayTime % 5 == 0)
            {
                m_ParticleUp.Play();
                m_ParticleDown.Play();
            }
            else if (m_PlayTime % 5 == 1 || m_PlayTime % 5 == 2)
            {
                m_ParticleUp.Play();
            }
            else
                m_ParticleDown.Play();
                

            m_Time = 0f;
            // The integer form of Random.Range excludes the upper bound, so the next wait is 25 to
            // 34 seconds.
            m_PlayTime = Random.Range(25, 35);
        }

        m_Time += Time.deltaTime;
    }

    public override void Refresh()
    {
        base.Refresh();

        RefreshObj();
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();

        if (m_NowArea != null)
            Destroy(m_NowArea.gameObject);

        m_NowArea = CreateObj<TechArea>(m_AreaTransform, ObjectReferences.g_TechArea);
        m_NowArea.SetData(m_Page);
        m_NowArea.ObjShow(true);

        SetReady(true);
    }

    public void ChangePageCheck(Vector2 v2)
    {
        if (m_Ready == false)
            return;

        // Dragging right (positive x) goes back a page and dragging left goes forward. Movement
        // within 10 units either way does nothing.
        if (v2.x > 10f)
        {
            ChangePage(false);
        }
        else if (v2.x < -10f)
        {
            ChangePage(true);
        }
    }

    private void ChangePage(bool next)
    {
        SetReady(false);

        if (next)
        {
            // Pages wrap: going forward from the last page leads to page 1, and going back from
            // page 1 leads to m_MaxPage.
            if (m_Page < m_MaxPage) m_Page++;
            else m_Page = 1;
        }
        else
        {
            if (m_Page > 1) m_Page--;
            else m_Page = m_MaxPage;
        }

        if (m_NowArea != null)
            m_NowArea.MoveOut(next);

        m_NowArea = CreateObj<TechArea>(m_AreaTransform, ObjectReferences.g_TechArea);
        m_NowArea.SetData(m_Page);
        m_NowArea.ObjShow(true);
        m_NowArea.MoveIn(next);
    }

    public void SetReady(bool ready)
    {
        m_Ready = ready;
    }
}
