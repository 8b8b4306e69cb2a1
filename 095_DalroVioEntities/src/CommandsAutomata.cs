namespace DalroVio.Entities
{
}
