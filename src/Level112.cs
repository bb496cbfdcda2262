/*
 * Runs a puzzle where a boat ferries three items, sheep, marul and wolf, between two banks. Each
 * item has three objects, indexed 0 for the left bank, 1 for the right bank and 2 for the boat,
 * and the active one marks where the item is. Clicking the boat moves it across, clicking a bank
 * item boards it, and clicking the boat item unloads it on the boat's current side. Every board or
 * unload ends in CheckLost, which decides between win, loss and a snap sound, and a loss resets
 * the starting layout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level112 : MonoBehaviour
{
    public AudioClip snapSound;
    public AudioClip slideSound;
    public Button boat;
    public Transform boatPosLeft;
    public Transform boatPosRight;
    public GameObject[] sheep;
    public GameObject[] marul;
    public GameObject[] wolf;

    enum Pos { Left, Right, Boat }

    /// <summary>
    /// True while the boat is on the left bank; it starts on the right, matching ResetLevel.
    /// </summary>
    bool isOnLeft = false;
    
    /// <summary>
    /// Set for the length of a crossing so that no item can board or leave while the boat moves.
    /// </summary>
    bool isFloating = false;

    private void Start()
    {
        boat.onClick.AddListener(() =>
        {
            isFloating = true;
            // Disabling the Button component makes it ignore clicks until the move completes, so a
            // crossing cannot be restarted or reversed halfway.
            boat.enabled = false;
            slideSound.Play();

            // isOnLeft flips only in OnComplete, after one second of travel.
            if (!isOnLeft)
            {
                boat.transform.DOMove(boatPosLeft.position, 1).SetEase(Ease.InOutQuad)
                    .OnComplete(() =>
                    {
                        isFloating = false;
                        boat.enabled = true;
                        isOnLeft = true;
                    });
            }
            else
            {
                boat.transform.DOMove(boatPosRight.position, 1).SetEase(Ease.InOutQuad)
                    .OnComplete(() =>
                    {
                        isFloating = false;
                        boat.enabled = true;
                        isOnLeft = false;
                    });
            }
        });

        // Right-bank boarding works only while the boat is on the right. The boat holds one item:
        // any current passenger is first returned to the right bank, then the clicked item takes
        // its place.
        sheep[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[1].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[1].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[1].SetActive(true);
            }

            sheep[1].SetActive(false);
            sheep[2].SetActive(true);

            CheckLost();
        });

        marul[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[1].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[1].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[1].SetActive(true);
            }

            marul[1].SetActive(false);
            marul[2].SetActive(true);

            CheckLost();
        });

        wolf[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[1].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[1].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[1].SetActive(true);
            }

            wolf[1].SetActive(false);
            wolf[2].SetActive(true);

            CheckLost();
        });

        // Left-bank counterparts of the handlers above: the same swap, allowed only while the boat
        // is on the left, returning any passenger to index 0.
        sheep[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (!isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[0].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[0].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[0].SetActive(true);
            }

            sheep[0].SetActive(false);
            sheep[2].SetActive(true);

            CheckLost();
        });

        marul[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (!isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[0].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[0].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[0].SetActive(true);
            }

            marul[0].SetActive(false);
            marul[2].SetActive(true);

            CheckLost();
        });

        wolf[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }
            if (!isOnLeft)
            {
                return;
            }

            if (sheep[2].activeSelf)
            {
                sheep[2].SetActive(false);
                sheep[0].SetActive(true);
            }
            if (marul[2].activeSelf)
            {
                marul[2].SetActive(false);
                marul[0].SetActive(true);
            }
            if (wolf[2].activeSelf)
            {
                wolf[2].SetActive(false);
                wolf[0].SetActive(true);
            }

            wolf[0].SetActive(false);
            wolf[2].SetActive(true);

            CheckLost();
        });

        // Unloading needs no side check: the item goes to the bank the boat is at, index 0 on the
        // left and 1 on the right.
        sheep[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }

            sheep[2].SetActive(false);
            sheep[isOnLeft ? 0 : 1].SetActive(true);
            CheckLost();
        });

        marul[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }

            marul[2].SetActive(false);
            marul[isOnLeft ? 0 : 1].SetActive(true);
            CheckLost();
        });

        wolf[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isFloating)
            {
                return;
            }

            wolf[2].SetActive(false);
            wolf[isOnLeft ? 0 : 1].SetActive(true);
            CheckLost();
        });
    }

    /// <summary>
    /// Restores the start, with the boat and all three items on the right bank and nothing on the
    /// left or aboard; each loss prefab calls it from OnDestroyed.
    /// </summary>
    private void ResetLevel()
    {
        isOnLeft = false;

        boat.transform.position = boatPosRight.position;
        boat.enabled = true;

        sheep[0].SetActive(false);
        sheep[1].SetActive(true);
        sheep[2].SetActive(false);

        marul[0].SetActive(false);
        marul[1].SetActive(true);
        marul[2].SetActive(false);

        wolf[0].SetActive(false);
        wolf[1].SetActive(true);
        wolf[2].SetActive(false);
    }

    /// <summary>
    /// Looks at the banks only, never the boat, and runs only after a board or unload, not after a
    /// crossing. The win case comes first and the chain stops at the first match, so each call
    /// creates at most one prefab.
    /// </summary>
    private void CheckLost()
    {
        if (sheep[0].activeSelf && wolf[0].activeSelf && marul[0].activeSelf)
        {
            // Nothing boards, leaves or crosses after the win, so it is not checked again.
            isFloating = true;
            boat.enabled = false;
            Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
        }
        else if (sheep[0].activeSelf && wolf[0].activeSelf && !marul[0].activeSelf)
        {
            // Sheep and wolf on the left bank without marul is a loss, marked at the sheep; for
            // example, unloading the wolf on the left while the sheep already waits there.
            Instantiate(GameManager.instance.wrongPrefab, sheep[0].transform.position, Quaternion.identity, transform).OnDestroyed(() =>
            {
                ResetLevel();
            });
        }
        else if (sheep[0].activeSelf && !wolf[0].activeSelf && marul[0].activeSelf)
        {
            // Sheep and marul together on the left without the wolf is likewise a loss, marked at
            // the marul.
            Instantiate(GameManager.instance.wrongPrefab, marul[0].transform.position, Quaternion.identity, transform).OnDestroyed(() =>
            {
                ResetLevel();
            });
        }
        else if (sheep[1].activeSelf && wolf[1].activeSelf && !marul[1].activeSelf)
        {
            // Right-bank version: boarding marul at the start leaves sheep and wolf alone here and
            // loses.
            Instantiate(GameManager.instance.wrongPrefab, sheep[1].transform.position, Quaternion.identity, transform).OnDestroyed(() =>
            {
                ResetLevel();
            });
        }
        else if (sheep[1].activeSelf && !wolf[1].activeSelf && marul[1].activeSelf)
        {
            // Boarding the wolf at the start leaves sheep and marul here and loses; boarding the
            // sheep leaves wolf and marul, which matches no rule.
            Instantiate(GameManager.instance.wrongPrefab, marul[1].transform.position, Quaternion.identity, transform).OnDestroyed(() =>
            {
                ResetLevel();
            });
        }
        else
        {
            // Any other arrangement is a legal step and only plays the snap sound.
            snapSound.Play();
        }
    }
}
