namespace ALRELIN._0._1
{
}
