namespace BIPortal.Library
{
    // The portal's shared-code namespace; its files name it in using lines only.
}
