using UnityEngine;

/// <summary>
/// Anything on the road. It scrolls toward the car with the road while the car is alive and is
/// removed once behind it. type is set on the prefab: 0 coin, 1 obstacle, 2 turbo item, 3 fuel
/// can, any other scenery (trees, the checkpoint marker).
/// </summary>
public class OBS_ : MonoBehaviour
{
    public int type = -1;
    public int Damage = 5;
    public float Slowper = 0.5f;
    public float Fuel = 10;
    public int Point = 100;
    public float speedOut = 20;
    public float distDestroy = 10;

    public Vector3 dirOut;
    public TextMesh _objtext;

    bool isOut;

    void Update()
    {
        if (type == 1 && Gui_.RebornClearObs) { Destroy(gameObject); }

        if (!Game_Play.gp.dead)
        {
            // The same rate as the road texture in Move_Car, whose tile is 10 units long.
            float speedf = Game_Play.gp.speed * 0.5f * Game_Play.gp.MC.scrollSpeed;
            transform.position += Vector3.down * (speedf * Time.deltaTime);

            if (isOut) { transform.position += dirOut * (speedOut * Time.deltaTime); }

            if (transform.position.y < Game_Play.gp.MC.transform.position.y - distDestroy) { Destroy(gameObject); }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Move_Car car = other.GetComponent<Move_Car>();
        if (car == null) { return; }

        if (type == 0)
        {
            Game_Play.COIN++;
            Game_Play.gp.ADDPOINT(Point);
            Game_Play.gp.POINTSHOW(Point, transform.position);
            Effect(Game_Play.gp.prefabsEffectCoin);
            Destroy(gameObject);
        }

        if (type == 1)
        {
            // In turbo the obstacle is knocked off the road instead of hitting the car.
            if (car.isDefCar)
            {
                isOut = true;
            }
            else
            {
                Game_Play.gp.HitBreak(Damage, Slowper);
                Effect(Game_Play.gp.prefabsEffect);
            }
        }

        if (type == 2)
        {
            car.StartDef();
            Destroy(gameObject);
        }

        if (type == 3)
        {
            Game_Play.gp.getFuel(Fuel);
            Destroy(gameObject);
        }
    }

    void Effect(GameObject prefabs)
    {
        GameObject gen = Instantiate(prefabs, transform.position, prefabs.transform.rotation) as GameObject;
        Destroy(gen, 5);
    }
}
