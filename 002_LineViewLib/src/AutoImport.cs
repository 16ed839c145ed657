namespace LineViewLib
{
}
