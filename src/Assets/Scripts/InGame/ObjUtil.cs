namespace ObjUtil
{
}
